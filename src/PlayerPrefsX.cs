using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Arrays kept in PlayerPrefs, each as one string under its own key so PlayerPrefs.HasKey and
/// DeleteKey see it. Numbers are comma-separated, bools one '1'/'0' per item, and strings each
/// written as length:text so any content survives. An absent key reads as an empty array.
/// </summary>
public static class PlayerPrefsX
{
	#region Int

	public static void SetIntArray(string key, int[] valores)
	{
		PlayerPrefs.SetString(key, HTRUtils.IntArrayToString(valores));
	}

	public static int[] GetIntArray(string key)
	{
		return ConvertStringtoIntArray(PlayerPrefs.GetString(key, string.Empty));
	}

	/// <summary>
	/// Reads the comma-separated numbers of HTRUtils.IntArrayToString; empty or null text gives an
	/// empty array, an item that is not a number gives 0.
	/// </summary>
	public static int[] ConvertStringtoIntArray(string texto)
	{
		if (string.IsNullOrEmpty(texto))
		{
			return new int[0];
		}
		string[] partes = texto.Split(',');
		int[] valores = new int[partes.Length];
		for (int i = 0; i < partes.Length; i++)
		{
			int.TryParse(partes[i].Trim(), out valores[i]);
		}
		return valores;
	}

	#endregion

	#region Float

	public static void SetFloatArray(string key, float[] valores)
	{
		string[] partes = new string[valores.Length];
		for (int i = 0; i < valores.Length; i++)
		{
			partes[i] = valores[i].ToString("R", CultureInfo.InvariantCulture);
		}
		PlayerPrefs.SetString(key, string.Join(",", partes));
	}

	public static float[] GetFloatArray(string key)
	{
		string texto = PlayerPrefs.GetString(key, string.Empty);
		if (string.IsNullOrEmpty(texto))
		{
			return new float[0];
		}
		string[] partes = texto.Split(',');
		float[] valores = new float[partes.Length];
		for (int i = 0; i < partes.Length; i++)
		{
			float.TryParse(partes[i], NumberStyles.Float, CultureInfo.InvariantCulture, out valores[i]);
		}
		return valores;
	}

	#endregion

	#region Bool

	public static void SetBoolArray(string key, bool[] valores)
	{
		StringBuilder builder = new StringBuilder(valores.Length);
		foreach (bool valor in valores)
		{
			builder.Append(valor ? '1' : '0');
		}
		PlayerPrefs.SetString(key, builder.ToString());
	}

	public static bool[] GetBoolArray(string key)
	{
		string texto = PlayerPrefs.GetString(key, string.Empty);
		bool[] valores = new bool[texto.Length];
		for (int i = 0; i < texto.Length; i++)
		{
			valores[i] = texto[i] == '1';
		}
		return valores;
	}

	/// <summary>
	/// At least size items: the stored ones (none when the key is absent), then copies of
	/// defaultValue.
	/// </summary>
	public static bool[] GetBoolArray(string key, bool defaultValue, int size)
	{
		return Padded(GetBoolArray(key), defaultValue, size);
	}

	#endregion

	#region String

	/// <summary>
	/// Each item is written as its length, ':' and its text, so separators inside the text do no
	/// harm; a null item is stored as an empty one.
	/// </summary>
	public static void SetStringArray(string key, string[] valores)
	{
		StringBuilder builder = new StringBuilder();
		foreach (string valor in valores)
		{
			string item = valor ?? string.Empty;
			builder.Append(item.Length).Append(':').Append(item);
		}
		PlayerPrefs.SetString(key, builder.ToString());
	}

	public static string[] GetStringArray(string key)
	{
		string texto = PlayerPrefs.GetString(key, string.Empty);
		List<string> valores = new List<string>();
		int pos = 0;
		while (pos < texto.Length)
		{
			int sep = texto.IndexOf(':', pos);
			int tamanho;
			// A text not written by SetStringArray ends the reading there.
			if (sep < 0 || !int.TryParse(texto.Substring(pos, sep - pos), out tamanho) || tamanho < 0 || sep + 1 + tamanho > texto.Length)
			{
				break;
			}
			valores.Add(texto.Substring(sep + 1, tamanho));
			pos = sep + 1 + tamanho;
		}
		return valores.ToArray();
	}

	/// <summary>
	/// At least size items: the stored ones (none when the key is absent), then copies of
	/// defaultValue.
	/// </summary>
	public static string[] GetStringArray(string key, string defaultValue, int size)
	{
		return Padded(GetStringArray(key), defaultValue, size);
	}

	#endregion

	#region Default

	/// <summary>
	/// The stored items, then copies of defaultValue up to size.
	/// </summary>
	private static T[] Padded<T>(T[] guardados, T defaultValue, int size)
	{
		if (guardados.Length >= size)
		{
			return guardados;
		}
		T[] valores = new T[size];
		for (int i = 0; i < size; i++)
		{
			valores[i] = i < guardados.Length ? guardados[i] : defaultValue;
		}
		return valores;
	}

	#endregion
}
