using UnityEngine;

public class Keymanager : MonoBehaviour {
	[SerializeField]
	private GameObject key0 = null;
	[SerializeField]
	private GameObject key1 = null;

	public void Changekey() {
		if (key1.activeSelf) {
			//key1が表示されていたら、key1を消して、key0を表示
			key1.SetActive(false);
			key0.SetActive(true);

			// バトル中のキー参照用に保持する
			BattleKey.KeyType = 0;
			UserData.KeyType = 0;

		} else {
			//それ以外だったらkey1を表示
			key0.SetActive(false);
			key1.SetActive(true);

			// バトル中のキー参照用に保持する
			BattleKey.KeyType = 1;
			UserData.KeyType = 1;
		}
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}
}
