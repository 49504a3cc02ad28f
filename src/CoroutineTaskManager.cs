/*
 * Runs coroutines for code that is not a MonoBehaviour, through one static manager instance. The
 * first component to run Awake claims that instance. Disabling the component stops every task, and
 * destroying it releases the instance.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class CoroutineTaskManager : MonoBehaviour
{
	public enum STATE
	{
		Sleep = 0,
		Wait,
		Run,
	};

	/* Coroutine Task manager Instance... */
	private static CoroutineTaskManager Singleton;

	/* Task Add/Remove... */
	public static Coroutine AddTask(IEnumerator routine)
	{
		try
		{
			// Any exception makes this return null instead of a Coroutine, including the
			// NullReferenceException thrown when no manager exists.
			return Singleton.StartCoroutine(routine);
		}
		catch (Exception)
		{
		}
		return null;
	}

	public static void RemoveTask(Coroutine task)
	{
		// The double negation uses Unity's object-to-bool conversion, which is false for a null or
		// destroyed manager.
		if (!!Singleton)
			Singleton.StopCoroutine(task);
	}

	public static void ClearTasks()
	{
		if (!!Singleton)
			Singleton.StopAllCoroutines();
	}

	public static void RunDeferred(YieldInstruction yi, Action action)
	{
		AddTask(CoDeferred(yi, action));
	}
	private static IEnumerator CoDeferred(YieldInstruction yi, Action action)
	{
		yield return yi;
		action();
	}

	/** Life-Cycle */
	private void Awake()
	{
		if (null == Singleton)
		{
			Singleton = this;
		}
	}

	private void OnDestroy()
	{
		if (this == Singleton)
			Singleton = null;
	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}
}
