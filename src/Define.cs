/*
 * Shared constants: preference key strings, a yyyyMMdd date format, and a 0.7 distance value. The
 * date format is static rather than const, so it can be reassigned.
 */
using UnityEngine;

public class Define
{

	public const string prefKeySound = "prefKeySound";
	public const string prefKeySE = "prefKeySE";
	public const float append_distance = 0.7f;
	public static string dateFormat = "yyyyMMdd";
	public const string prefKeyFirstLaunchDate = "prefKeyFirstLaunchDate";
	public const string prefKeyPleaseClickCount = "prefKeyPleaseClickCount";
}
