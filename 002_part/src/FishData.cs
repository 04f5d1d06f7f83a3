using UnityEngine;
using System.Collections;

// A fish: on the fish prefabs; map m holds ids m*10 to m*10+9.
public class FishData : MonoBehaviour {
	public int id;
	public string Fishname;
	public int map;				// map 0-4 it lives in
	public int level;			// grade 0-6: E, D, C, B, A, S, SS
	public float minWeight;		// lbs
	public float maxWeight;
	public int price;			// coins per lb
	public int power;			// pull against the rod's power
	public int exp;				// experience for keeping one
}
