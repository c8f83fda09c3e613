/*
 * Serializable record pairing a bundle's name and price with its characters.
 */
using System;

[Serializable]
public class CharacterBundle {

	

	public string bundleName;
	public string bundlePrice;
	public CharacterNames[] characters;
}
