// Stand-in for the outside character and editor toolkit: its base behaviour, inspector attributes,
// damage types and events, as the project's scripts use them.
using System;
using UnityEngine;
using UnityEngine.Events;

public class DevMonoBehaviour : MonoBehaviour { }

[AttributeUsage(AttributeTargets.Class)]
public class DevClassHeaderAttribute : Attribute
{
	public readonly string title, iconName, helpText;
	public readonly bool openClose, useHelpBox;

	public DevClassHeaderAttribute(string title, bool openClose = true, string iconName = "", bool useHelpBox = false, string helpText = "")
	{
		this.title = title;
		this.openClose = openClose;
		this.iconName = iconName;
		this.useHelpBox = useHelpBox;
		this.helpText = helpText;
	}
}

[AttributeUsage(AttributeTargets.Field)]
public class DevEditorToolbarAttribute : Attribute
{
	public readonly string title;
	public DevEditorToolbarAttribute(string title) { this.title = title; }
}

[Serializable]
public class DevDamage
{
	public int value;
	public Vector3 hitPosition;
	public string attackName;
	public Transform sender;

	public DevDamage(int value) { this.value = value; }
}

public class DevHittEffectInfo
{
	public Vector3 position;
	public Quaternion rotation;
	public string attackName;
	public Transform receiver;

	public DevHittEffectInfo(Vector3 position, Quaternion rotation, string attackName = "", Transform receiver = null)
	{
		this.position = position;
		this.rotation = rotation;
		this.attackName = attackName;
		this.receiver = receiver;
	}
}

[Serializable]
public class OnReceiveDamage : UnityEvent<DevDamage> { }

[Serializable]
public class OnDead : UnityEvent { }
