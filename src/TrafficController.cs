/*
 * Spawns traffic cars around the first respawn point. Start stores round 1, and the object named
 * TCon1 also places five cars at once. When an object named Body enters the trigger, the car count
 * is chosen from the stored round. The spawn axis and direction then come from this controller's
 * own object name. The round lives in PlayerPrefs so that every controller reads the same value,
 * but only TCon1 increments it.
 */
using UnityEngine;

[System.Serializable]
public class TrafficController : MonoBehaviour {

	public GameObject player;
	public GameObject[] cars;
	public GameObject[] Respawnpositions;
	public GameObject startp;
	public float[] ArrayX = new float[]{4,-4};
	public float[] ArrayZdist = new float[]{5,30,55,70,90,110,125,140,155,170,185,200,215};
	public UnityScript.Lang.Array dummyarray = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array randomdistances = new UnityScript.Lang.Array();
	public Vector3 dummyposition;
	public float z,x;
	public int y;
	public int t1=6;
	public int counter;
	public int booleanindex;
	public Vector3[] positionar;
	public Vector3 templocat;
	public int t=1;
	public int roundNumber;
	public int trafficgenerationcount;
	public int trafficplacement;
	
	public void Start () {

		player = GameObject.Find("Motorcycle");
		PlayerPrefs.SetInt ("round", 1);

		if(gameObject.name=="TCon1") {
			
		for(int i=0;i<5;i++){
			
			// Random.Range(0,4) is the int overload and returns 0 to 3, so cars needs at least
			// four prefabs. The side of the road is picked from the two ArrayX values, and car i
			// sits ArrayZdist[i] behind the respawn point.
			Instantiate(cars[Random.Range(0,4)],new Vector3(Respawnpositions[0].transform.position.x+ArrayX[Random.Range (0,2)],Respawnpositions[0].transform.position.y,Respawnpositions[0].transform.position.z-ArrayZdist[i]),
			    (Respawnpositions[0].transform.rotation));
			}
		}
	}

public void OnTriggerEnter(Collider collision){

		if (gameObject.name == "TCon1" && collision.gameObject.name == "Body") {
						roundNumber += 1;
						PlayerPrefs.SetInt ("round", roundNumber);
				}
		// Reading the round back lets TCon2 to TCon4 use the value TCon1 stored. Round 1 gives 5
		// cars, round 2 gives 9, and round 3 or later gives 13, which equals the length of
		// ArrayZdist, so index i stays in range. A stored round of 0 or below gives 7.
		roundNumber = PlayerPrefs.GetInt ("round");
		if (roundNumber == 1)
						trafficgenerationcount = 5;
				else if (roundNumber == 2)
						trafficgenerationcount = 9;
				else if (roundNumber > 2)
						trafficgenerationcount = 13;
				else
						trafficgenerationcount = 7;

		 // TCon2 spreads cars along negative x by the ArrayZdist values. TCon1 spreads them
		 // backward along z and TCon3 forward along z. TCon4 spreads them along positive x with a
		 // fixed count of seven.
		 if((collision.gameObject.name=="Body")&&gameObject.name=="TCon2") {

		for(int i=0;i<trafficgenerationcount;i++){

					Instantiate(cars[Random.Range(0,4)],new Vector3(Respawnpositions[0].transform.position.x-ArrayZdist[i],Respawnpositions[0].transform.position.y,Respawnpositions[0].transform.position.z-Random.Range(4,-5)),
					(Respawnpositions[0].transform.rotation));
				}
		}

		if((collision.gameObject.name=="Body")&&gameObject.name=="TCon1") {
			for(int i=0;i<trafficgenerationcount;i++){
				Instantiate(cars[Random.Range(0,4)],new Vector3(Respawnpositions[0].transform.position.x+Random.Range(4,-5),Respawnpositions[0].transform.position.y,Respawnpositions[0].transform.position.z-ArrayZdist[i]),
					(Respawnpositions[0].transform.rotation));
			}
		}

		if((collision.gameObject.name=="Body")&&gameObject.name=="TCon3") {
			for(int i=0;i<trafficgenerationcount;i++){
				Instantiate(cars[Random.Range(0,4)],new Vector3(Respawnpositions[0].transform.position.x+Random.Range(4,-5),Respawnpositions[0].transform.position.y,Respawnpositions[0].transform.position.z+ArrayZdist[i]),
					(Respawnpositions[0].transform.rotation));
			}
		}
		if((collision.gameObject.name=="Body")&&gameObject.name=="TCon4") {
			for(int i=0;i<7;i++){
				Instantiate(cars[Random.Range(0,4)],new Vector3(Respawnpositions[0].transform.position.x+ArrayZdist[i],Respawnpositions[0].transform.position.y,Respawnpositions[0].transform.position.z-Random.Range(4,-5)),
					(Respawnpositions[0].transform.rotation));
			}
		}
	}
	
/// <summary>
/// Copies the first four distances, then draws four of them in random order. Each picked slot is
/// set to 0, and sorting moves that zero to the front, since the copied values are positive. Shift
/// then drops the zero, so a picked value cannot be drawn again. Slot 4 is filled with 1810.
/// </summary>
public void randomgenerator() {

	for(int i=0;i<4;i++){
		dummyarray[i]=ArrayZdist[i];
	}

	for(int j=0;j<4;j++){
		
		// The draw takes any remaining element, since the int Range upper bound is exclusive.
		int index= Random.Range(0,dummyarray.length); 
		
		randomdistances[j]=dummyarray[index];
		
		dummyarray[index]=0;
		dummyarray.Sort();
		dummyarray.Shift();
		
		Debug.Log (randomdistances[j]);
	}
		randomdistances [4] = 1810;

	}
	
}
