/*
 * Fills a UILabel with a fixed-length string, starting as all spaces, whose characters are
 * replaced at random from possibleLetters at a steady rate.
 */
using UnityEngine;

public class RandomTextLabel : MonoBehaviour {
	public int length=20;
	public float changeFrequency=0.01f;
	public string possibleLetters="abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-=+:;|.,<>{}[]~`§±   ";

	internal string value;
	private UILabel label;
	char[] characters;
	float changeTime;

	// Use this for initialization
	void Start () {
		label = GetComponent<UILabel>();
		characters = new char[length];
		for (int i=0; i<length;i++){
			characters[i] = ' ';
		}
		value = new string(characters);
		// A random start offset keeps several labels from changing in step.
		changeTime = changeFrequency*Random.value;
		if(label) label.text = value;
	}
	
	// Update is called once per frame
	void Update () {
		bool changed = false;
		changeTime-=Time.deltaTime;
		// One random position changes per elapsed period: with changeFrequency 0.01, changeTime
		// 0.004 and a 0.035 s frame, changeTime drops to -0.031 and four characters change.
		while (changeTime <= 0)
		{
			changeTime+=changeFrequency;
			changed = true;
			characters[Mathf.FloorToInt(Random.value*length)] = possibleLetters[Mathf.FloorToInt(Random.value*possibleLetters.Length)];
			if (changeFrequency==0) break;// Update everything immediately.
		}
		if (changed)
		{
			value = new string(characters);
			if(label) label.text = value;
		}
	}
}
