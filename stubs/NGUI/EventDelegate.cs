// Stand-in for NGUI's EventDelegate: a target behaviour and the name of a method to call on it.
using System;
using System.Reflection;
using UnityEngine;

public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		this.methodName = methodName;
	}

	public bool Execute() {
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (method == null) return false;
		method.Invoke(target, null);
		return true;
	}
}
