/*
 * Returns one of eight fixed names, each equally likely.
 */
using UnityEngine;

public class GenerateName {
	static string[] names = { "Speedy", "Drifter", "Rocket", "Turbo", "Blaze", "Viper", "Nitro", "Shadow" };

	public static string RandomName () {
		return names [Random.Range (0, names.Length)];
	}
}
