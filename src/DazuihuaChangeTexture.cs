/*
 * Swaps the main textures of three particle renderers to a set chosen by strength level. Each
 * texture path is built from the level number, and a renderer keeps its current texture when its
 * lookup returns null.
 */
using UnityEngine;

public class DazuihuaChangeTexture : MonoBehaviour
{
    public ParticleSystem bg;
    public ParticleSystem top_mouth;
    public ParticleSystem buttom_mouth;

    public void ChangeStrength(int level)
    {
        // For level 3 the three paths end in weapon_flower_bg_3, weapon_flower_top_3 and
        // weapon_flower_bottom_3; the level is not range-checked here.
        string Ressour_bg="Prefabs/Weapons/dazuihua_texture/weapon_flower_bg_" + level;
        string Ressour_top = "Prefabs/Weapons/dazuihua_texture/weapon_flower_top_" + level;
        string Ressour_bottom = "Prefabs/Weapons/dazuihua_texture/weapon_flower_bottom_" + level;
        Texture bg_texure = SystemBasis<ResourceManager>.Instance.GetResource<Texture>(Ressour_bg,false);
        Texture top_texture=SystemBasis<ResourceManager>.Instance.GetResource<Texture>(Ressour_top, false);
        Texture bottom_texture = SystemBasis<ResourceManager>.Instance.GetResource<Texture>(Ressour_bottom, false);
        if (bg_texure != null)
        {
            // Renderer.material gives this renderer its own material instance, so other renderers
            // that share the material keep their texture.
            bg.GetComponent<Renderer>().material.SetTexture("_MainTex",bg_texure);
        }
        if (top_texture != null)
        {
            top_mouth.GetComponent<Renderer>().material.SetTexture("_MainTex", top_texture);
        }
        if (bottom_texture != null)
        {
            buttom_mouth.GetComponent<Renderer>().material.SetTexture("_MainTex", bottom_texture);
        }
    }

}
