/*
 * Wraps a delegate so handlers can be added, removed and fired together, as a parameterless event
 * or as one passing a typed value to every handler.
 */
using System;
using UnityEngine;

public class EventListener
{
	System.Action actionListener = null;

	public EventListener()
	{

	}

	public void AddListener(System.Action listener)
	{
		actionListener += listener;
	}

	public void RemoveListener(System.Action listener)
	{
		actionListener -= listener;
	}

	public void Send()
	{
		// This check is needed because invoking a null delegate throws, and removing the last
		// handler leaves the field null again.
		if (actionListener != null)
			actionListener();
	}
}

public class EventListener<T>
{
	System.Action<T> actionListener = null;

	public EventListener()
	{

	}

	public void AddListener(System.Action<T> listener)
	{
		actionListener += listener;
	}

	public void RemoveListener(System.Action<T> listener)
	{
		actionListener -= listener;
	}

	public void Send(T value)
	{
		if (actionListener != null)
			actionListener(value);
	}
}
