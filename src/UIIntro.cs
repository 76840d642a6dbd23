using UnityEngine;
using UnityEngine.UI;

using System.Xml.Schema;


public class UIIntro : UI_IntroBase {
	
	// Use this for initialization
	void Start () {

	    
	}
	
	// Update is called once per frame
	void Update () {
	    
	}
	
	
}
