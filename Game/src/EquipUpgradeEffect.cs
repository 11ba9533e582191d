using UnityEngine;

//裝備強化成功的Effect
public class EquipUpgradeEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
