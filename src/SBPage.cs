/*
 * Base page container with empty lifecycle, closing and back hooks for subclasses.
 */
using UnityEngine;

public class SBPage : FContainer {
	public SBPage() : base() {

	}

	public virtual void Start() {

	}

	public virtual void Update() {

	}

	public virtual void GameClosing() {

	}

	public virtual void goBack() {}
}
