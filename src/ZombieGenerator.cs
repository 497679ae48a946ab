/*
 * Spawns zombies one at a time: each run waits half a second, adds a zombie at the current spawn
 * point only while fewer than 50 tagged zombies exist, then advances the index, wrapping to 0.
 */
using UnityEngine;
using System.Collections;

public class ZombieGenerator : MonoBehaviour {

    public GameObject zombie;
    public Transform[] Position;
	private bool flag;
	private int index;
	void Start () {
		flag = false;
		index = 0;
	}
	
	// Update is called once per frame
	void Update () {
	  if(!flag)
		{
			StartCoroutine(GenerateZombie());
			flag = true;
		}
	}
	IEnumerator GenerateZombie(){
		yield return new WaitForSeconds(0.5f);
		int total = GameObject.FindGameObjectsWithTag("zombie").Length+GameObject.FindGameObjectsWithTag("ZombieDifferent").Length;
		if(total<50)
		{
			Instantiate(zombie, Position[index].position, Quaternion.identity);
		}
		index++;
		if(index >= Position.Length)
		{
			index = 0;
		}
		// Clearing flag lets the next Update start another run, so spawn attempts repeat about
		// every half second.
		flag = false;
	}
}
