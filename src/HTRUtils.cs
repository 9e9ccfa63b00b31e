using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Small helpers shared by the scenes: request hashes, e-mail check, the coin camouflage and the
/// lap time texts.
/// </summary>
public static class HTRUtils
{
	#region Hash

	/// <summary>
	/// MD5 of the UTF-8 text, as 32 lower-case hex digits.
	/// </summary>
	public static string Md5Sum(string texto)
	{
		byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(texto));
		StringBuilder builder = new StringBuilder();
		foreach (byte b in hash)
		{
			builder.Append(b.ToString("x2"));
		}
		return builder.ToString();
	}

	/// <summary>
	/// The cosine of a random angle, as text; a fresh value for every request hash.
	/// </summary>
	public static string GetRandomCoseno()
	{
		double angulo = UnityEngine.Random.Range(0f, 360f) * Math.PI / 180.0;
		return Math.Cos(angulo).ToString(CultureInfo.InvariantCulture);
	}

	#endregion

	#region Email

	public static bool IsValidEmail(string email)
	{
		return email != null && Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}

	#endregion

	#region Bits

	/// <summary>
	/// Rotates the 32 bits right; BitRotateLeft with the same count gives the value back.
	/// </summary>
	public static uint BitRotateRight(uint valor, int count)
	{
		count &= 31;
		return (valor >> count) | (valor << ((32 - count) & 31));
	}

	public static uint BitRotateLeft(uint valor, int count)
	{
		count &= 31;
		return (valor << count) | (valor >> ((32 - count) & 31));
	}

	#endregion

	#region Time

	/// <summary>
	/// Seconds as m:ss.cc, centiseconds floored: 75.5 gives "1:15.50".
	/// </summary>
	public static string FmtTime(float seconds)
	{
		int totalSeconds = (int)Math.Floor(seconds);
		int min = totalSeconds / 60;
		int sec = totalSeconds % 60;
		int cent = (int)Math.Floor((seconds - totalSeconds) * 100);
		string strSec = (sec < 10 ? "0" : string.Empty) + sec;
		string strCent = (cent < 10 ? "0" : string.Empty) + cent;
		return min + ":" + strSec + "." + strCent;
	}

	/// <summary>
	/// Seconds given as text (as the server sends them); text that is not a number counts as 0.
	/// </summary>
	public static string FmtTime(string seconds)
	{
		float valor;
		float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out valor);
		return FmtTime(valor);
	}

	/// <summary>
	/// Reads an m:ss.cc text back into seconds: "1:15.50" gives 75.5.
	/// </summary>
	public static float GetFromFmtTime(string fmtTime)
	{
		string[] partes = fmtTime.Split(':', '.');
		int min = 0, sec = 0, cent = 0;
		if (partes.Length == 3)
		{
			int.TryParse(partes[0], out min);
			int.TryParse(partes[1], out sec);
			int.TryParse(partes[2], out cent);
		}
		return min * 60 + sec + cent / 100f;
	}

	/// <summary>
	/// The seconds as FmtTime shows them, floored to the centisecond.
	/// </summary>
	public static float FmtTimeInSecs(float seconds)
	{
		return (float)(Math.Floor(seconds * 100.0) / 100.0);
	}

	#endregion

	#region Track design

	/// <summary>
	/// Track pieces as comma-separated numbers ("0,3,3,10"), read back by
	/// PlayerPrefsX.ConvertStringtoIntArray.
	/// </summary>
	public static string IntArrayToString(int[] valores)
	{
		return string.Join(",", valores);
	}

	#endregion
}
