// パック済みテクスチャ（絵は無いので中身は無い）と単体テクスチャ
public class bsPackingTexture {
}

/// <summary>
/// Passed to bsSpriteScript.SetTexture(bsTexture), which drops any texture setting.
/// </summary>
public class bsTexture {
}
