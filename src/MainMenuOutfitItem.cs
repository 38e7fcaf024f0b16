/*
 * Drives one entry of a main-menu outfit list: it spawns a 3D preview of a character, attaches the
 * outfit's props to its bones, retextures its materials, and shows rank, buy and equip controls
 * depending on whether the outfit is unlocked or can be equipped. UpdateUI is the entry point; it
 * registers the buy button's purchase callback, then calls SetCharacter before SetOutfit, because
 * SetOutfit searches the bone hierarchy that SetCharacter stores. Clicks, claims and purchases are
 * reported outward through events or the parent MainMenuOutfits. EquipItems, also here, equips a
 * fixed list of item IDs once at start and then removes itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainMenuOutfitItem : MonoBehaviour
{
    public event Action<MainMenuOutfitItem> EquipClicked;
    public event Action<MainMenuOutfitItem> Claimed;
    /// <summary>
    /// Raised from OnPurchase after a successful purchase, with the character and outfit last
    /// passed to UpdateUI.
    /// </summary>
    public event BuyEventDelegate OutfitPurchased;

    public delegate void BuyEventDelegate(Character character, CharacterDefinition.Outfit outfit);

    public UILabel nameLabel;
    public UILabel abilityLabel;
    public Instantiator2 BuyButton;
    public GameObject equipButton;
    public GameObject background;
    public UILabel levelLabel;
    public GameObject characterPivot;
    public GameObject rankPivot;
    public GameObject characterSkin;
    public Material normalMaterial;
    public Material greyedOutMaterial;
    public GameObject equippedPivot;
    public Camera playercamera3d;
    public GameObject playershadow;

    /// <summary>
    /// Root pivot of the spawned skin; SetOutfit searches under its parent for bone names, so it is
    /// only valid after SetCharacter has run.
    /// </summary>
    private Transform rootTransform;
    private MaterialCollection materialCollection;
    private Game game;
    /// <summary>
    /// Cached so the skin is only rebuilt when a different definition arrives.
    /// </summary>
    private CharacterDefinition lastCharacter;
    private List<GameObject> currentOutfitProps;
    private CharacterDefinition.Outfit currentOutfit;
    private CharacterDefinition currentCharacterDefinition;
    private Character currentCharacter;
    private BuyButton buyButton;
    private AnimationPlayer animPlayer;
    /// <summary>
    /// Outfit whose props are currently attached; compared in SetOutfit so props are only rebuilt
    /// on change.
    /// </summary>
    private CharacterDefinition.Outfit lastOutfit;

    private void EquipButtonClicked(UIEvent e)
    {
        if (EquipClicked != null)
        {
            EquipClicked(this);
        }
    }
    /// <summary>
    /// The equip button is hidden only when a listener exists; with no subscriber nothing changes.
    /// </summary>
    public void EquipButtonClicked2()
    {
        if (EquipClicked != null)
        {
            equipButton.SetActive(false);
            EquipClicked(this);
        }
    }
    /// <summary>
    /// Reports through the nearest MainMenuOutfits on this object or a parent, using the outfit
    /// whose props are attached.
    /// </summary>
    public void OutfitPurchased2()
    {
        transform.GetComponentInParent<MainMenuOutfits>().OutfitPurchased(currentCharacter, lastOutfit);
    }

    public void equked()
    {
        print("awc");
    }

    /// <summary>
    /// Depth-first search: each child's name is checked, then its subtree, before moving to the
    /// next sibling, so the first match in that order wins. The starting transform itself is never
    /// compared; returns null when nothing matches.
    /// </summary>
    Transform FindTransform(Transform t, string name)
    {
        foreach (Transform child in t)
        {
            if (child.name == name)
            {
                return child;
            }
            Transform n = FindTransform(child, name);
            if (n != null)
            {
                return n;
            }
        }

        return null;
    }
    /// <summary>
    /// Callback from the buy button. Does nothing before UpdateUI has stored a game. A failed
    /// purchase shows the rank message only when there is no character or the outfit is still
    /// locked; other failures stay silent.
    /// </summary>
    private void OnPurchase(bool succces)
    {
        if (game != null)
        {
            if (!succces)
            {
                if (currentCharacter == null || !currentOutfit.IsUnlocked(currentCharacter, game.Director.rankDatabase, game.Director.ConfigurationManager.Config))
                {
                    game.GameMenu.OverlayViews.PushView<MessageBoxView>().ShowMessage(
                        string.Format(Language.Get("BUY_OUTFIT_RANK_TOO_LOW"), currentOutfit.MinimumRank),
                        Language.Get("OK_BTN"),
                        null);
                }
            }
            else if (OutfitPurchased != null)
            {
                OutfitPurchased(currentCharacter, currentOutfit);
            }
        }
    }

    /// <summary>
    /// The skin is rebuilt only for a new definition; any existing skin object, even one assigned
    /// in the inspector, is destroyed first.
    /// </summary>
    private void SetCharacter(CharacterDefinition character, int index)
    {
        if (character != lastCharacter)
        {
            lastCharacter = character;
            if (characterSkin != null)
            {
                Destroy(characterSkin);
                characterSkin = null;
            }

            characterSkin = (GameObject)Instantiate(character.OutfitSkin);
            characterSkin.transform.parent = characterPivot.transform;
            characterSkin.transform.localScale = Vector3.one * 300f;
            characterSkin.transform.localPosition = new Vector3(1000f, -118f, 208);
            characterSkin.transform.localRotation = Quaternion.identity;
            animPlayer = characterSkin.GetComponent<AnimationPlayer>();
            // The animation database comes from the animation on the parent of the aligner's game
            // pivot.
            animPlayer.InitializeFromAlreadyLoadedDatabase(characterSkin.GetComponent<AnimationAligner>().gamePivot.parent.animation);
            animPlayer.Play(animPlayer.GetAnimation("LevelUpIdle"), false, 0f, false);
            animPlayer.TimeScale = 1f;
            materialCollection = characterSkin.GetComponent<MaterialCollection>();

            string layerName = "MenuChar" + index;
            // Each item gets its own layer, e.g. index 2 gives "MenuChar2", and its camera renders
            // only that layer, so every list entry shows just its own character and shadow.
            playercamera3d.cullingMask = 1 << LayerMask.NameToLayer(layerName);
            NGUITools.SetLayer(characterSkin, LayerMask.NameToLayer(layerName));
            NGUITools.SetLayer(playershadow, LayerMask.NameToLayer(layerName));
            rootTransform = characterSkin.GetComponent<AnimationAligner>().rootPivot;
        }
    }

    /// <summary>
    /// Props are rebuilt only when the outfit changes: old ones are destroyed and the list emptied,
    /// then each prop name from the database for the outfit's visual is loaded from
    /// "OutfitProps/&lt;name&gt;".
    /// </summary>
    private void SetOutfit(CharacterDefinition.Outfit outfit)
    {
        if (outfit != lastOutfit)
        {
            lastOutfit = outfit;
            if (currentOutfitProps == null)
            {
                currentOutfitProps = new List<GameObject>();
            }
            //clean up old outfit props
            int i;
            for (i = 0; i < currentOutfitProps.Count; i++)
            {
                if (currentOutfitProps[i] != null)
                {
                    Destroy(currentOutfitProps[i]);
                    currentOutfitProps[i] = null;
                }
            }
            currentOutfitProps.Clear();

            //add new outfit props
            string[] outfitProps = OutfitPropDatabase.GetDatabase().GetOutfitProps(outfit.Visual);
            if (outfitProps != null)
            {
                for (int j = 0; j < outfitProps.Length; j++)
                {
                    GameObject prop = (GameObject)Instantiate(Resources.Load<GameObject>("OutfitProps/" + outfitProps[j]));
                    OutfitProp outfitProp = prop.GetComponent<OutfitProp>();

                    // Each prop is parented to the bone named by its OutfitProp and reset to that
                    // bone's origin.
                    prop.transform.parent = FindTransform(rootTransform.parent, outfitProp.BoneAttach);
                    prop.transform.localPosition = Vector3.zero;
                    prop.transform.localRotation = Quaternion.identity;
                    prop.transform.localScale = Vector3.one;
                    // Copies the bone's layer so the per-item camera also renders the prop.
                    NGUITools.SetLayer(prop, prop.transform.parent.gameObject.layer);

                    currentOutfitProps.Add(prop);
                }
            }
        }
    }
    /// <summary>
    /// Must be called before the buy button or preview can be used, since it creates both; the
    /// character may be null to show an outfit without an owner.
    /// </summary>
    public void UpdateUI(Game game, Character character, CharacterDefinition characterDefinition, CharacterDefinition.Outfit outfit, bool isNextOutfit, bool showBackground, int index)
    {
        BuyButton.DisableAutomaticInstanceCreation = true;
        buyButton = BuyButton.GetInstanceAs<BuyButton>();
        buyButton.OnPurchase(OnPurchase);

        this.game = game;
        currentCharacter = character;
        SetCharacter(characterDefinition, index);
        SetOutfit(outfit);
        currentCharacterDefinition = characterDefinition;
        currentOutfit = outfit;

        // Only for the definition named "Theo" with an outfit name starting "COUNTRY" is the name
        // treated as a localization key; otherwise it is shown as is.
        nameLabel.text = characterDefinition.Name == "Theo" && outfit.Name != null && outfit.Name.StartsWith("COUNTRY") ? Language.Get(outfit.Name) : outfit.Name;
        abilityLabel.text = string.Empty;
        levelLabel.text = outfit.MinimumRank.ToString();

        // Without a character the outfit always counts as locked.
        bool unlocked = character != null && outfit.IsUnlocked(character, game.Director.rankDatabase, game.Director.ConfigurationManager.Config);
        bool enabled = true;
        // The static flag is true only while the materials are retextured and is reset afterwards.
        MaterialCollection.DontUseShared = true;
        if (enabled)
        {
            Texture2D previewTexture = outfit.GetPreviewTexture();
            for (int j = 0; j < materialCollection.Materials.Length; j++)
            {
                materialCollection.Materials[j].mainTexture = previewTexture;
            }

            if (materialCollection.additionalMaterials != null && materialCollection.additionalMaterials.Length > 0)
            {
                for (int i = 0; i < materialCollection.additionalMaterials.Length; i++)
                {
                    // Each additional material group loads a thumbnail from
                    // "Outfits/<Visual>_<ID>_thumb".
                    Texture2D tex = Resources.Load<Texture2D>("Outfits/" + outfit.Visual + "_" + materialCollection.additionalMaterials[i].ID + "_thumb");
                    for (int j = 0; j < materialCollection.additionalMaterials[i].Materials.Length; j++)
                    {
                        materialCollection.additionalMaterials[i].Materials[j].mainTexture = tex;
                    }
                }
            }
        }
        else
        {
            for (int j = 0; j < materialCollection.Materials.Length; j++)
            {
                materialCollection.Materials[j] = greyedOutMaterial;
            }
        }

        MaterialCollection.DontUseShared = false;

        // ClaimOutfit runs only for unlocked outfits, and Claimed is raised only when it returns
        // true.
        if (unlocked && character.ClaimOutfit(outfit.ID) && Claimed != null)
        {
            Claimed(this);
        }

        // With a character, equippability is checked; without one, only whether the definition
        // allows trying the outfit out.
        bool tryOutPossible = (character != null) ? outfit.CanBeEquipped(character, game.Director.rankDatabase, game.Director.ConfigurationManager.Config) : outfit.CanTryOut(characterDefinition, game.Director.ConfigurationManager.Config);

        // The rank marker shows for outfits needing a rank above zero that are neither unlocked
        // nor usable.
        rankPivot.SetActive((outfit.MinimumRank > 0) && (!unlocked && !tryOutPossible));
        buyButton.gameObject.SetActive(!tryOutPossible && (outfit.MinimumRank > 0));
        // Visible but locked outfits get a disabled buy button.
        buyButton.Disabled = !unlocked;

        if (!tryOutPossible)
        {
            equipButton.SetActive(false);
            buyButton.UpdateUI(game, outfit.Price);
            equippedPivot.SetActive(false);
        }
        else
        {
            // Equipped means the outfit ID matches the character's current one; with no character
            // both the equipped marker and the equip button are hidden.
            bool isEquipped = character != null && (outfit.ID == character.CurrentOutfitID);
            equippedPivot.SetActive(isEquipped && character != null);
            equipButton.SetActive(!isEquipped && character != null);
            buyButton.gameObject.SetActive(false);
        }
    }

    public Character CurrentCharacter
    {
        get
        {
            return currentCharacter;
        }
    }
    public CharacterDefinition CurrentCharacterDefinition
    {
        get
        {
            return currentCharacterDefinition;
        }
    }
    public CharacterDefinition.Outfit CurrentOutfit
    {
        get
        {
            return currentOutfit;
        }
    }
}

/// <summary>
/// Equips the listed item IDs once in Start, adding an InvEquipment if the object has none, then
/// destroys this component whether or not any items were listed.
/// </summary>
[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    private void Start()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment eq = GetComponent<InvEquipment>();
            if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

            int maxQualities = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int id = itemIDs[i];
                InvBaseItem bi = InvDatabase.FindByID(id);

                if (bi != null)
                {
                    InvGameItem item = new InvGameItem(id, bi);
                    // Random.Range with ints excludes the upper bound, so quality is one of 0 to
                    // 11.
                    item.quality = (InvGameItem.Quality)UnityEngine.Random.Range(0, maxQualities);
                    item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
                    eq.Equip(item);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + id);
            }
        }
        Destroy(this);
    }
}
