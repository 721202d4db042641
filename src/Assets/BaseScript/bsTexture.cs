// パック済みテクスチャ（まとめたテクスチャ設定）と単体テクスチャ
public class bsPackingTexture {
	public readonly bsTextureSettingScript[] Settings;
	public bsPackingTexture( bsTextureSettingScript[] settings ) { Settings = settings; }
}

public class bsTexture {
}
