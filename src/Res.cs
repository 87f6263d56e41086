/*
 * Holds scene-assigned references, including background, jewel, bird and cell sprites, effect
 * prefabs, materials and animator controllers, behind the static Res.res set in Awake. Lookups
 * index these arrays directly, so their order in the inspector matters.
 */
using UnityEngine;

public class Res : MonoBehaviour
{

    public static Res res;
    public SpriteRenderer BG;
    public Sprite[] BGSprite;
    public GameObject[] BorderPrefabs;
    public GameObject JewelPrefab;
    public GameObject VirusPrefab;
    public Sprite[] jewelSprites;
    public Sprite[] EggSprites;
    public Sprite[] BirdSprites;
    public Sprite[] BirdCrySprites;
    public Sprite[] CellSprites;
    public Sprite[] FzBoomSprites;
    public Sprite[] BoomPowerSprite;
    public Sprite[] LightPowerSprite;
    public GameObject[] EffectPrefabs;
    public Material[] featherMaterial;
    public Material[] eggMaterial;
    public Material[] jewelsMaterial;
    public RuntimeAnimatorController[] runtimeAnimatorController;
    public RuntimeAnimatorController[] CryruntimeAnimatorController;
    public Sprite[] ItemSprite;
    public Sprite[] BoxSprites;
    public Sprite[] EnergySprites;
    public Sprite SuperBird;
    public Sprite[] RandomItemSprite;
    void Awake()
    {
        // A second Res in the scene would overwrite this reference.
        res = this;
    }
}
