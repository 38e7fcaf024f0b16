/*
 * Updates the outfits button's badge, shown when the character has new outfits available, and its
 * sale sticker, shown when a priced outfit that cannot yet be equipped is on sale.
 */
using UnityEngine;
using System;

public class MainMenuOutfitsButton : MonoBehaviour
{
    public event System.Action<bool> BadgeChanged;

    public GameObject badge;
    public GameObject saleSticker;

    /// <summary>
    /// The badge's active state is the stored result; BadgeChanged receives it after every check,
    /// including false when there is no character.
    /// </summary>
    private void CheckForNewOutfits(Game game, Character character)
    {
        if (character == null)
        {
            badge.SetActive(false);
        }
        else
        {
            // Using badge as a cache.
            badge.SetActive(character.IsNewOutfitsAvailable(game.Director.rankDatabase));
        }

        if (BadgeChanged != null)
        {
            BadgeChanged(badge.activeSelf);
        }
    }

    /// <summary>
    /// With no character every priced outfit qualifies; the loop stops at the first one on sale,
    /// and a priced, equippable outfit on sale does not turn the sticker on.
    /// </summary>
    private void UpdateSaleSticker(Game game, Character character, CharacterDefinition characterDefinition)
    {
        bool showSaleSticker = false;

        if (characterDefinition != null)
        {
            for (int i = 0; i < characterDefinition.Outfits.Count; i++)
            {
                PriceDefinition price = characterDefinition.Outfits[i].Price;
                if (price != null)
                {
                    if (character == null || characterDefinition.Outfits[i].CanBeEquipped(character, game.Director.rankDatabase, game.Director.ConfigurationManager.Config) == false)
                    {
                        if (price.IsOnSale == true)
                        {
                            showSaleSticker = true;
                            break;
                        }
                    }
                }
            }
        }

        saleSticker.SetActive(showSaleSticker);
    }

    public void UpdateUI(Game game, Character character, CharacterDefinition characterDefinition)
    {
        CheckForNewOutfits(game, character);
        UpdateSaleSticker(game, character, characterDefinition);
    }
}
