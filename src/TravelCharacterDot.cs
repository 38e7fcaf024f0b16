/*
 * Shows one travel character on the map. Initialize spawns its model under characterPivot, starts
 * an idle animation, applies its outfit and gathers the dots of all its splines into one ordered
 * list. UpdateDotUI walks that list to turn dots on or off against progress, and UpdateUI shows
 * the buy button and reapplies the outfit. Initialize must run first, because game, the definition
 * and the node list are only set there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TravelCharacterDot : MonoBehaviour
{
    public TravelCharacter TravelCharacter { get; private set; }

    public List<TravelNodeDot> Nodes
    {
        get { return nodes; }
    }

    public Transform characterPivot;
    public AnimationScaleResetter animationResetter;
    public GameObject linePrefab;
    public GameObject nodeDotPrefab;
    public GameObject buyButton;
    public TransformAnimator selectedAnimator;

    /// <summary>
    /// Last outfit handed to the changer. ApplyOutfit compares against it by reference, so repeated
    /// UpdateUI calls do not reapply the same outfit.
    /// </summary>
    private CharacterDefinition.Outfit previousOutfit;
    private GamePlayerOufitChanger outfitChanger;
    private Game game;
    private Action<TravelCharacterDot> onBuyButtonClicked;
    private GameObject characterGameObject;
    private CharacterDefinition characterDefinition;
    AnimationPlayer animPlayer;
    List<TravelNodeDot> nodes;
    List<TravelThemeDot> themeDots;

    public void AddThemeDot(TravelThemeDot themeDot)
    {
        if (themeDots == null)
        {
            themeDots = new List<TravelThemeDot>();
        }

        themeDots.Add(themeDot);
    }

    private void ApplyOutfit()
    {
        // An owned character uses its current outfit, and an unowned one falls back to the
        // definition's default from the configuration.
        var character =
            game.Director.UserSettings.Characters.GetEntityFromDefinition(characterDefinition);
        CharacterDefinition.Outfit outfit = null;
        if (character != null)
        {
            outfit = character.CurrentOutfit;
        }
        else {
            outfit = characterDefinition.FindDefaultOutfit(game.Director.ConfigurationManager.Config);
        }

        if (outfit != previousOutfit)
        {
            previousOutfit = outfit;
            outfitChanger.ApplyOutfit(outfit, false);
        }
    }

    void BuyButtonClicked(UIEvent e)
    {
        // Forwards to the callback given to Initialize, passing this dot.
        onBuyButtonClicked(this);
    }

    public TravelNodeDot GetLastNode()
    {
        // Throws if no nodes were collected, since the index would be -1.
        return nodes[nodes.Count - 1];
    }

    public TravelNodeDot GetNode(int index)
    {
        return nodes[index];
    }

    public void Initialize(Game game, TravelCharacter travelCharacter, Action<TravelCharacterDot> onBuyButtonClicked)
    {
        this.game = game;
        this.TravelCharacter = travelCharacter;
        this.onBuyButtonClicked = onBuyButtonClicked;

        var characterDefinition = game.Director.characterDatabase.GetCharacterFromType(travelCharacter.CharacterType);
        this.characterDefinition = characterDefinition;

        characterGameObject = (GameObject)GameObject.Instantiate(characterDefinition.OutfitSkin);
        characterGameObject.transform.parent = characterPivot.transform;
        characterGameObject.transform.localScale = Vector3.one;
        characterGameObject.transform.localPosition = Vector3.zero;
        characterGameObject.transform.localRotation = Quaternion.identity;

        outfitChanger = characterGameObject.GetComponent<GamePlayerOufitChanger>();
		animPlayer = characterGameObject.GetComponent<AnimationPlayer>();
		animPlayer.InitializeFromAlreadyLoadedDatabase(outfitChanger.rootTransform.parent.animation);
		animPlayer.Play(animPlayer.GetAnimation("LevelUpIdle"), false, 0f, false);
		animPlayer.TimeScale = 1;
        // AlwaysAnimate keeps the animation running even when the model is culled from view.
        outfitChanger.rootTransform.parent.animation.cullingType = AnimationCullingType.AlwaysAnimate;

        // Puts the spawned model's whole hierarchy on this object's layer.
        NGUITools.SetLayer(characterGameObject, gameObject.layer);

        animationResetter.Attach(animPlayer);

        // Cleared so the following ApplyOutfit does not compare against an outfit from an earlier
        // call.
        previousOutfit = null;
        ApplyOutfit();

        nodes = new List<TravelNodeDot>();
        // Nodes are appended spline by spline, and UpdateDotUI counts progress in this list order.
        for (int splineIndex = 0; splineIndex < travelCharacter.splines.Length; splineIndex ++)
        {
            TravelSpline spline = travelCharacter.splines[splineIndex];
            spline.UpdateMesh();

            for (int nodeIndex = 0; nodeIndex < spline.nodes.Count; nodeIndex ++)
            {
                nodes.Add(spline.nodes[nodeIndex]);
                spline.nodes[nodeIndex].Initialize(characterDefinition.SkinModel.characterType);
            }
        }
    }

    public void UpdateDotUI(TravelWorld travelWorld, ref int index, int travelProgress, out TravelNodeDot currentDot)
    {
        currentDot = null;
        // Progress is one-based while index is zero-based. For example, progress 3 becomes 2, so
        // with three active nodes starting at index 0, all three are enabled and the third becomes
        // currentDot. Index then leaves at 3 for the next character's dots, which are all
        // disabled.
        travelProgress --;

        for (var i = 0; i < nodes.Count; i ++)
        {
            // Inactive nodes are skipped and do not advance the shared index.
            if (nodes[i].gameObject.activeSelf)
            {
                if (travelProgress == index)
                {
                    currentDot = nodes[i];
                }

                nodes[i].Enabled = travelProgress >= index;
                index++;
            }
        }
    }

    public void UpdateUI(TravelWorld travelWorld)
    {
        // Shown only when the world reports this character unlocked and the user has no entity for
        // it yet.
        buyButton.SetActive(travelWorld.IsCharacterUnlocked(game.Director.UserSettings.Travel, TravelCharacter) && game.Director.UserSettings.Characters.GetEntityFromDefinition(characterDefinition) == null);
        ApplyOutfit();
    }
}
