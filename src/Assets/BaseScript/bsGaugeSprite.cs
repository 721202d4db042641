using UnityEngine;

// ゲージ。値と最大値から割合を出す
public class bsGaugeSprite : bsSprite {
	int gaugeValue;
	int gaugeValueMax = 1;

	public int GaugeValue {
		get { return gaugeValue; }
		set { gaugeValue = value; }
	}
	public int GaugeValueMax {
		get { return gaugeValueMax; }
		set { gaugeValueMax = value; }
	}
	public float GaugeRate { get { return gaugeValueMax <= 0 ? 0 : Mathf.Clamp01( (float)gaugeValue / gaugeValueMax ); } }
}
