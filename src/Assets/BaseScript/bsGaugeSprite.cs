/*
 * Sprite holding a gauge value and its maximum, which starts at 1; neither is clamped.
 */
using UnityEngine;

// ゲージ（値と最大値）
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
}
