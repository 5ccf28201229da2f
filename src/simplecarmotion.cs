/*
 * Drives a traffic car straight ahead at a speed that drops as the stored round rises, and
 * destroys it when it hits an object tagged fence. The car can also show a +10 label that rises
 * and fades, after which the car itself is destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class simplecarmotion : MonoBehaviour {

	public int bikeselected=1;


	public Vector3 posi;
	public int bikecrossed;
	public int stop;
	public GameObject player;
	public GUIStyle style;
	public int y=150;
	
	public void Start(){
		player = GameObject.Find("Motorcycle");
		posi=gameObject.transform.position;
		// The fade lowers this style's alpha, so it is set to fully opaque at the start.
		Color textColor = style.normal.textColor;
		textColor.a = 1;
		style.normal.textColor = textColor;
	}

public void Update () {
		// Speed is 20 units per second in rounds 1 and 2, 15 in round 3, and 10 from round 4 on.
		// For round 0, including an unset pref, which GetInt reads as 0, no branch matches and the
		// car does not move.
		if (PlayerPrefs.GetInt ("round") == 1 || PlayerPrefs.GetInt ("round") == 2)
						transform.Translate (0, 0, 20 * Time.deltaTime);
				if (PlayerPrefs.GetInt ("round") == 3)
						transform.Translate (0, 0, 15 * Time.deltaTime);
				if (PlayerPrefs.GetInt ("round") == 4 || PlayerPrefs.GetInt ("round") > 4)
						transform.Translate (0, 0, 10 * Time.deltaTime);
		
	}

public void OnGUI(){
		// bikecrossed is set to 1 from outside this class; while it holds, the label is drawn
		// every frame.
		if(bikecrossed==1){
			GUI.Label(new Rect(Screen.width-100,Screen.height-y-350,50,20),"+10",style);
			// The fade starts once; OnGUI runs every frame while the label shows.
			if(stop==0){
				stop=1;
				StartCoroutine(fadeaftertime(0.1f));
			}

		}
	}

public void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag == "fence")
			Destroy(this.gameObject);
	}

public IEnumerator fadeaftertime(float time){
		yield return new WaitForSeconds(time);
		yield return StartCoroutine(fade());
	}
	
public IEnumerator fade(){
		// Alpha drops by 0.01 each frame while y rises by one, moving the label up one pixel. From
		// full opacity this takes about 100 frames, then after one more second the car is
		// destroyed.
		while(style.normal.textColor.a>0){
			Color textColor = style.normal.textColor;
			textColor.a -= 0.01f;
			style.normal.textColor = textColor;
			y++;
			yield return null;
		}
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
		bikecrossed=0;
	}
}
