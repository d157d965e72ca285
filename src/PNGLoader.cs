/*
 * Loads a PNG from disk in a coroutine and passes the texture, or null on any failure, to a
 * callback; a static counter tracks loads in progress.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class PNGLoader : MonoBehaviour
{
	public static PNGLoader instance;
    public static int iconsLoading;

	public delegate void TextureLoaded(string name, Texture2D tex);

	private void Awake()
	{
		instance = this;
	}

	public void LocalLoadPNG(string filename, string path, TextureLoaded callback, int maxWidth = 184, int maxHeight = 184, TextureFormat format = TextureFormat.RGB24)
	{
		StartCoroutine(CoLocalLoadPNG(filename, path, callback, maxWidth, maxHeight, format));
	}

	private IEnumerator CoLocalLoadPNG(string filename, string path, TextureLoaded callback, int maxWidth = 184, int maxHeight = 184, TextureFormat format = TextureFormat.RGB24)
	{
        // The counter goes up before the first yield and comes down in the finally block, so it
        // counts loads from start until the coroutine ends.
        iconsLoading++;
		string filepath = Path.Combine(path, filename);

        yield return null;

		try
		{
			// ".png" is added only when the file is missing and the name lacks it, so "icon" is
			// tried as "icon.png".
			if (File.Exists(filepath) == false && filepath.EndsWith(".png") == false) 
			{
				filepath += ".png" ;
			}

			if (File.Exists(filepath))
			{
				byte[] b = File.ReadAllBytes(filepath);

				Texture2D texture2D = new Texture2D(1, 1);
				texture2D.LoadImage(b);

				// A limit of -1 turns that check off. With the default 184, a 200x150 image fails
				// on width, and a format other than the requested one also fails.
				if ((maxWidth != -1 && texture2D.width > (float) maxWidth) || (maxHeight != -1 && texture2D.height > (float) maxHeight) || texture2D.format != format)
				{
					Debug.Log("Error loading Image - Not correct format " + maxWidth + "x" + maxHeight + " " + format);
					Debug.Log("Values: " + texture2D.width + "x" + texture2D.height + " " + texture2D.format);

					if (callback != null)
					{
						callback(filename, null);
					}

					yield break;
				}

				// With no callback, the loaded texture is not handed to anyone.
				if (callback != null)
				{
					callback(filename, texture2D);
					yield break;
				}
			}
			else
			{
				Debug.Log("Error loading Image - file not found: '" + filepath + "'");

				if (callback != null)
				{
					callback(filename, null);
				}
			}
		}
		catch (Exception ex)
		{
			Debug.Log("Error loading Image " + ex);

			if (callback != null)
			{
				callback(filename, null);
			}

			yield break;
		}
		finally
		{
			iconsLoading--;
		}
	}
}
