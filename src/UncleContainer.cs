/*
 * Pairs an Uncle view and fog object, kept out of serialization, with a work flag.
 */
using System;
using UnityEngine;

public class UncleContainer {
	[NonSerialized]
	public Uncle Uncle;
	[NonSerialized]
	public GameObject Fog;
	public bool IsWork { get; set; }
}
