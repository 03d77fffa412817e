/*
 * Waits five seconds after the object starts, then replaces the current scene with build index 1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

[Serializable]
public class loadLevel : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(5f);
		Application.LoadLevel(1);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
