/*
 * Holds one grid slot's shovel data and working flag, plus links to its grid and uncle view that
 * are kept out of serialization; Clear sets HasData to false.
 */
using System;
using UnityEngine;

public class ShovelContainer {
	[NonSerialized]
	public UncleContainer Uncle;
	public bool HasData => Data != null;
	public ShovelData Data { get; set; }
	public bool IsWorking { get; set; }
	public int UncleIndex { get; set; }

	[NonSerialized]
	public ShovelGrid Grid;

	public void Clear() {
		Data = null;
	}

	public void SetData(ShovelData data) {
		this.Data = data;
	}
}
