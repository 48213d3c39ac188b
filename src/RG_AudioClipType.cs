/// <summary>
/// The clip kinds passed to handlePlaySound: press, release, destroy and drop, valued 0 to 3.
/// </summary>
public enum RG_AudioClipType
{
	AudioClipPress,
	AudioClipRelease,
	AudioClipDestroy,
	AudioClipDrop
}
