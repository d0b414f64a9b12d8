/*
 * Serves as the base for xUnit test classes: each test instance calls Engine.Reset first, and
 * tests run one at a time.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase {
	protected TestBase() {
		Engine.Reset();
	}

	protected static T Make<T>(string name, Transform parent = null) where T : Component {
		GameObject go = new GameObject(name);
		// A null parent leaves the new object at the scene root.
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	protected static void Frames(float seconds) {
		Host.Wait(seconds);
	}
}
