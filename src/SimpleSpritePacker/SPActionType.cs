/*
 * A serializable pair of sprite actions: Sprite_Add is implicitly zero and Sprite_Remove is one.
 */
using System;

namespace SimpleSpritePacker {
	[Serializable]
	public enum SPActionType {
		Sprite_Add,
		Sprite_Remove
	}
}
