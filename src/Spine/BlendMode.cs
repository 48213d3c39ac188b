/*
 * Four blend modes with implicit values zero to three, normal being the default.
 */
namespace Spine {
public enum BlendMode {
	normal, additive, multiply, screen
}
}
