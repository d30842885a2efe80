/*
 * Drives a dwarf sprite's shirt, pants and shoes tint from stored colors. Awake maps each clothing
 * part to its color component and gives every part a zero-RGB color named "white". setColor only
 * records a new color, and Update copies the recorded RGB values onto the components every frame.
 * So a change shows on the next frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class Dwarf : MonoBehaviour {

    public _2dxFX_ColorRGB shirt;
    public _2dxFX_ColorRGB pants;
    public _2dxFX_ColorRGB shoes;
    public EduUtils.Events.ParticleSystemEvent goodEffect;
    public GameObject eyes;

    /// <summary>
    /// DwarfGame casts numbers 0 to 2 to this enum and uses ToString() in voice clip names, so the
    /// values and member names must stay as they are.
    /// </summary>
    public enum ElementType
    {
        SHIRT = 0,
        PANTS = 1,
        SHOES = 2
    }

    /// <summary>
    /// Holds the three inspector components under their enum keys, so Update and setColor can
    /// address parts uniformly.
    /// </summary>
    public Dictionary<ElementType, _2dxFX_ColorRGB> elements = new Dictionary<ElementType, _2dxFX_ColorRGB>();
    public Dictionary<ElementType, DwarfGame.DwarfColor> elementColors = new Dictionary<ElementType, DwarfGame.DwarfColor>(); 

	// Use this for initialization
	void Awake () {
        elements[ElementType.SHIRT] = shirt;
        elements[ElementType.PANTS] = pants;
        elements[ElementType.SHOES] = shoes;

        // Every key is filled here so that Update's dictionary lookups never miss before the first
        // setColor.
        elementColors[ElementType.SHIRT] = new DwarfGame.DwarfColor(0,0,0, "white");
        elementColors[ElementType.PANTS] = new DwarfGame.DwarfColor(0,0,0, "white");
        elementColors[ElementType.SHOES] = new DwarfGame.DwarfColor(0,0,0, "white");
    }
	
	// Update is called once per frame
    void Update()
    {
        // The colors are re-applied each frame rather than in setColor, so any later setColor for
        // a part takes effect on the next Update.
        elements[ElementType.SHIRT]._ColorR = elementColors[ElementType.SHIRT].red;
        elements[ElementType.SHIRT]._ColorG = elementColors[ElementType.SHIRT].green;
        elements[ElementType.SHIRT]._ColorB = elementColors[ElementType.SHIRT].blue;

        elements[ElementType.PANTS]._ColorR = elementColors[ElementType.PANTS].red;
        elements[ElementType.PANTS]._ColorG = elementColors[ElementType.PANTS].green;
        elements[ElementType.PANTS]._ColorB = elementColors[ElementType.PANTS].blue;

        elements[ElementType.SHOES]._ColorR = elementColors[ElementType.SHOES].red;
        elements[ElementType.SHOES]._ColorG = elementColors[ElementType.SHOES].green;
        elements[ElementType.SHOES]._ColorB = elementColors[ElementType.SHOES].blue;
	}

    /// <summary>
    /// Replaces the stored color for one part; DwarfGame reads the color's name back from
    /// elementColors to build the spoken question.
    /// </summary>
    public void setColor(ElementType element, DwarfGame.DwarfColor color) {
        elementColors[element] = color;
    }
}
