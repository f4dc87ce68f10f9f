using System;
using UnityEngine;

/// <summary>
/// Texture, которая может содержать несколько слоёв.
/// </summary>
[System.Serializable]
public class LayeredTexture {
	
	/// <summary>
	/// Слои текстуры.
	/// </summary>
	public Texture[] layers;
	public string text=string.Empty;
	/// <summary>
	/// Рисует слоистую текстуру c позицией position.
	/// </summary>
	/// <param name="position">Позиция для рисования.</param>
	public void drawLayeredTexture(Rect position) {
		int index=0;
		foreach (Texture layer in layers) {
			if(layer!=null){
				// The third layer is drawn at its native pixel size from the rect's corner; the
				// other layers scale to fit the whole rect.
				if(index==2){
					position.width=layer.width;
					position.height=layer.height;
					GUI.DrawTexture(position,layer,ScaleMode.ScaleToFit);
				}else
					GUI.DrawTexture(position, layer,ScaleMode.ScaleToFit);
			}	
			index++;
		}
	}
	/// <summary>
	/// Рисует слоистую текстуру с позицией position и текст в позиции textPosition.
	/// </summary>
	/// <param name='position'>Позиция для рисования.</param>
	public void drawLayeredTexture(Rect position,Rect textPosition){
		drawLayeredTexture(position);
		// Empty text draws no label.
		if(text.Length>0){
			GUI.Label(textPosition,text);
		}
	}
}
