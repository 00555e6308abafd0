/*
 * A UI Image that places and sizes its RectTransform from per-frame rectangles in a
 * TexturePackerFrame asset, looked up by the current sprite's name. Awake or setTexturePacker
 * copies the asset's frames into name-keyed tables. After animation changes the sprite,
 * OnDidApplyAnimationProperties copies the matching rectangle's position and size onto the rect.
 * setTexturePacker raises a flag, so the new data is applied only once the animated sprite's name
 * is found in the new tables.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/PacketImage")]
[ExecuteInEditMode]
public class PacketImage : Image
{
    [SerializeField]
    public TexturePackerFrame frameData;
    
    private RectTransform rect;
    private bool isTexturePackerReplace = false;

    /// <summary>
    /// Maps a frame name to its rectangle. The rectangle's position becomes anchoredPosition and
    /// its size becomes sizeDelta.
    /// </summary>
    private Dictionary<string, Rect> spriteSourceSize = new Dictionary<string, Rect>();
    private Dictionary<string, Vector2> sourceSize = new Dictionary<string, Vector2>();

    [ContextMenu("SetPoisition")]
    public void SetPosition(){
        RectTransform rectTransform = this.GetComponent<RectTransform>();
        rectTransform.anchorMin = new Vector2(0f, 1f);
        rectTransform.anchorMax = new Vector2(0f, 1f);
        rectTransform.pivot = new Vector2(0f, 1f);

        if (frameData == null || this.sprite == null) return;

        for(int i = 0 ; i < frameData.frames.Count ; i ++){
            if (frameData.frames[i].name == this.sprite.name) {
                rect.anchoredPosition = frameData.frames[i].spriteSourceSize.position;
                rect.sizeDelta = frameData.frames[i].spriteSourceSize.size;
            }
        }
    }
     
    public new void Awake(){
        base.Awake(); //HAY QUE LLAMAR EL AWAKE DE LA CLASE IMAGE.
        
        rect = GetComponent<RectTransform>();

        // Without frameData the tables wait for setTexturePacker. Repeated frame names throw on Add.
        if (frameData == null) return;
        for(int i = 0 ; i < frameData.frames.Count ; i ++){
            spriteSourceSize.Add(frameData.frames[i].name, frameData.frames[i].spriteSourceSize);
            sourceSize.Add(frameData.frames[i].name, frameData.frames[i].sourceSize);
        }
    }

    public new void OnDidApplyAnimationProperties() {
        base.OnDidApplyAnimationProperties();

        // After setTexturePacker, sprite names missing from the new tables are skipped until one
        // matches, and that match clears the flag. Otherwise the name must be in the table, or the
        // lookup throws.
        if (isTexturePackerReplace) {
            if (spriteSourceSize.ContainsKey(this.sprite.name.ToString())) {
                isTexturePackerReplace = false;
                rect.anchoredPosition = spriteSourceSize[this.sprite.name.ToString()].position;
                rect.sizeDelta = spriteSourceSize[this.sprite.name.ToString()].size;
            }
        }else {
            rect.anchoredPosition = spriteSourceSize[this.sprite.name.ToString()].position;
            rect.sizeDelta = spriteSourceSize[this.sprite.name.ToString()].size;
        }
    }


    public void setTexturePacker(TexturePackerFrame packer) {
        // Set the inspector data.
        this.frameData = packer;

        spriteSourceSize.Clear();
        sourceSize.Clear();

        // Set the The Dictionary.
        for (int i = 0; i < frameData.frames.Count; i++) {
            spriteSourceSize.Add(frameData.frames[i].name, frameData.frames[i].spriteSourceSize);
            sourceSize.Add(frameData.frames[i].name, frameData.frames[i].sourceSize);       
        }

        //We have to update in OnDidApplyAnimationProperties the new data never both are going to be update.
        isTexturePackerReplace = true;
    }


}
