/*
 * In Start, instantiates size copies of the cube object at its own position and rotation and
 * appends them to cubes; nothing here hands the copies out or takes them back.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPooler : MonoBehaviour
{

	public GameObject cube;
	private int counter;

	public int size = 10;

	/// <summary>
	/// Being public, Unity serializes and creates this list. The copies are appended, so any
	/// entries set in the inspector stay first.
	/// </summary>
	public List<GameObject> cubes;
	void Awake()
	{
		
	}
	void Start()
	{
		print("Sam");
		for (int i = 0; i < size; i++)
		{
			GameObject cube_ = Instantiate(cube, cube.transform.position, cube.transform.rotation);
			cubes.Add(cube_);
		}
	}
}
