using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The characters a loader warms up before the first run, in two sets: Flipper, the cast that is
/// always there, and Halloween, the characters that are offered for a limited time. Flashing a
/// character shows its skin once in the given colour, so it is ready to draw.
/// </summary>
public class GameCharacters
{
    public class CharacterSet
    {
        public Character[] Characters;
    }

    public class Character
    {
        public CharacterDefinition Definition;
        public CharacterSprites Sprites;
    }

    public class CharacterSprites
    {
        public SpriteFlash Flash;
    }

    /// <summary>
    /// Blinks a character's skin between its own colours and another one.
    /// </summary>
    public class SpriteFlash
    {
        private CharacterDefinition definition;

        public SpriteFlash(CharacterDefinition definition)
        {
            this.definition = definition;
        }

        /// <summary>
        /// Blinks speed times a second for duration seconds, then gives the skin its colours back.
        /// A character without a skin yet has nothing to flash.
        /// </summary>
        public void Flash(float duration, Color color, float speed)
        {
            if (definition.SkinModel == null)
                return;

            FiberCtrl.Pool.Run(Blink(definition.SkinModel.GetComponentsInChildren<Renderer>(), duration, color, speed));
        }

        private IEnumerator Blink(Renderer[] renderers, float duration, Color color, float speed)
        {
            var colors = new Color[renderers.Length];
            for (int i = 0; i < renderers.Length; i++)
                colors[i] = renderers[i].material.color;

            for (var time = 0f; time < duration; time += Time.deltaTime)
            {
                var on = Mathf.FloorToInt(time * speed * 2f) % 2 == 0;
                for (int i = 0; i < renderers.Length; i++)
                    renderers[i].material.color = on ? color : colors[i];

                yield return null;
            }

            for (int i = 0; i < renderers.Length; i++)
                renderers[i].material.color = colors[i];
        }
    }

    public CharacterSet Flipper;
    public CharacterSet Halloween;

    public GameCharacters(CharacterDatabase database, Configuration configuration)
    {
        var always = new List<Character>();
        var limited = new List<Character>();

        for (int i = 0; i < database.entities.Count; i++)
        {
            var definition = database.entities[i];

            var character = new Character();
            character.Definition = definition;
            character.Sprites = new CharacterSprites();
            character.Sprites.Flash = new SpriteFlash(definition);

            if (definition.CanExpire(configuration))
                limited.Add(character);
            else
                always.Add(character);
        }

        Flipper = new CharacterSet();
        Flipper.Characters = always.ToArray();
        Halloween = new CharacterSet();
        Halloween.Characters = limited.ToArray();
    }
}
