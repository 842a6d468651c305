/*
 * Returns a random integer from 0 through 9999 using Unity's generator.
 */
using System;
using UnityEngine;


public class Random : MonoBehaviour
{
	public int RandomNumber()
	{
		return UnityEngine.Random.Range(0, 10000);
	}
}
