/*
 * Fetches an image by URL with Unity's WWW inside a coroutine. The texture is written to a given
 * array slot, or is appended to a given list when slot is -1. The target is read only after the
 * download finishes, so it is the one stored by the most recent Download call.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using BackendlessAPI.Async;
public class FileServiceImage : MonoBehaviour
{
	public string url = string.Empty;

	private UnityEngine.Texture[] textureArray;
	private List< UnityEngine.Texture > textureList;

	private int slot = -1;
	
	public void Download( string url, UnityEngine.Texture[] array, int slot )
	{
		this.url = url;
		// The coroutine runs only up to its first yield here, before the array and slot are
		// stored. It reads them after the download completes, so assigning them afterwards is
		// still in time.
		StartCoroutine( AsyncDownload() );

		this.textureArray = array;
		this.slot = slot;
	}
	
	public void Download( string url, List< UnityEngine.Texture > list )
	{
		this.url = url;
		StartCoroutine( AsyncDownload() );

		this.textureList = list;
		this.slot = -1;
	}

	IEnumerator AsyncDownload()
	{
		Debug.Log("Downloading image from File Service, URL is "+url);
		
		WWW www = new WWW( url );
		yield return www;

		// A failed download stores nothing, so the slot or the list is left without a texture.
		if( !string.IsNullOrEmpty( www.error ) )
		{
			www.Dispose();
			yield break;
		}

		Debug.Log("Downloaded image from File Service, URL is "+url);
		
		if( slot != -1 )
		{
			textureArray[ slot ] = www.texture;
		}
		else
		{
			textureList.Add( www.texture );
		}
		www.Dispose();
	}
}
