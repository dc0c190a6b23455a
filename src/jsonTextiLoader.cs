using UnityEngine;

/// <summary>
/// Values are kept in this order, since serialized fields may store them by position.
/// </summary>
[System.Serializable]
public enum funct{
	Kosong,
	Buka_Link,
	Ganti_Texture,
	Mainkan_Animasi,
	Mainkan_Suara
}

// INI UNTUK MENGELOLA FUNCTION OBJECT
[System.Serializable]
public enum functObj{
	Kosong,
	Buka_Link,
	Ganti_Texture,
	Mainkan_Animasi,
	Mainkan_Suara
}

// INI UNTUK MENGELOLAKATEGORI ASSSETS
[System.Serializable]
public enum tCAll{
	all,
	animals,
	cars,
	cartoons,
	educations,
	greetingCards,
	landmarks,
	engineerings,
	misc
}
