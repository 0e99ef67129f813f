/*
 * Points an arrow from this object toward every active enemy more than 3 units away. It uses a
 * fixed pool of 100 arrow instances loaded from Resources.
 */
using UnityEngine;

public class ArrowToEnemyScript : MonoBehaviour {

	// Use this for initialization
	GameObject[]  arrows;
	GameObject[] enemies;
	void Start () {
		arrows = new GameObject[100];
		for (int i = 0;i<100;i++) {
			arrows[i] = Instantiate(Resources.Load ("arrowToEnemy")) as GameObject;
			arrows[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	float minDist;
	void Update () {
		for (int i = 0;i<100;i++) {
			// All arrows are hidden first, so arrows for enemies that became inactive or came
			// close disappear this frame.
			arrows[i].SetActive(false);
		}
		enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		for (int i = 0; i<enemies.Length; i++) {
			if(enemies[i].activeSelf && Vector2.Distance (transform.position,enemies[i].transform.position)>3) {
			// Arrow i is paired with enemies[i] by index, so the pool covers at most 100 tagged
			// enemies.
			arrows[i].SetActive(true);
			arrows[i].transform.position = transform.position;
			Vector3 dir = enemies[i].transform.position - transform.position;
			// Atan2 gives the heading in degrees, which is applied as a rotation about Z; an enemy
			// straight above gives 90.
			float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			arrows[i].transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);}
		}
	}
}
