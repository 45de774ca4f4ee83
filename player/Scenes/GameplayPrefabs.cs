// The prefabs the Gameplay scene instantiates, built in code as inert assets: the cell, the clue number,
// the eight border pieces, the up and left clue panels, the bonus, the praise text and the hint marker.
using System.Linq;
using TMPro;
using UnityEngine;

namespace MelsaVo.Player
{
    public static class GameplayPrefabs
    {
        /// <summary>A grid cell: collider for the mouse, colour, mistake, select and hover shadows, block
        /// mark and the stroke's preview number.</summary>
        public static GameObject Cell() => Engine.BuildAsset(() =>
        {
            var cell = Player.Build.Node("Cell");
            Renderer(cell, null, "Cell Back");
            var collider = cell.AddComponent<BoxCollider2D>();
            var color = Renderer(cell, "Color", "Cell Texture 1", false);
            var number = Player.Build.Node("Number", cell, false).AddComponent<TextMeshPro>();
            number.fontSize = 6f;
            Player.Build.Add<Cell>(cell, "collider", collider, "colorObject", color.gameObject, "colorImage", color,
                "mistakeObject", Renderer(cell, "Mistake", "Mistake Mark", false).gameObject,
                "selectShadow", Renderer(cell, "Select Shadow", "Select Shadow", false).gameObject,
                "mouseEnterShadow", Renderer(cell, "Hover Shadow", "Hover Shadow", false).gameObject,
                "blockObject", Renderer(cell, "Block", "Cross Mark", false).gameObject, "myNumber", number);
            return cell;
        });

        /// <summary>A clue number with its strike line, whose animator plays the strike.</summary>
        public static GameObject Number() => Engine.BuildAsset(() =>
        {
            var number = Player.Build.Node("Number");
            var text = Player.Build.Text(number, "Text");
            text.fontSize = 28f;
            var strike = Player.Build.Image(number, "Strike", "Clue Strike", false);
            Player.Build.Animator(strike.gameObject, "Strike");
            Player.Build.Add<Number>(number, "textValue", text, "strikeImage", strike);
            return number;
        });

        public static GameObject Border(string name) => Engine.BuildAsset(() => Player.Build.Image(null, name, name).gameObject);

        /// <summary>A clue panel over five columns (up) or beside five rows (left), with a select panel
        /// for each.</summary>
        public static GameObject NumbersPanel(string side, Vector2 size) => Engine.BuildAsset(() =>
        {
            var panel = Player.Build.Image(null, "Numbers Panel " + side, "Numbers Panel " + side).gameObject;
            var rect = panel.GetComponent<RectTransform>();
            rect.sizeDelta = size;
            var selects = Enumerable.Range(1, 5).Select(i => Player.Build.Image(panel, "Select " + i, "Select Line", false).gameObject).ToList();
            Player.Build.Add<NumbersPanel>(panel, "rectTransform", rect, "selectPanels", selects);
            return panel;
        });

        /// <summary>The bonus label; its text is the type's caption followed by the amount.</summary>
        public static GameObject Bonus() => Engine.BuildAsset(() =>
        {
            var bonus = Player.Build.Node("Bonus");
            var text = Player.Build.Text(bonus, "Text");
            Player.Build.Add<BonusObject>(bonus, "text", text,
                "initialTexts", new[] { "", "Bonus <sprite=\"Gem Icon\" index=0>+", "Super bonus <sprite=\"Gem Icon\" index=0>+" });
            return bonus;
        });

        /// <summary>The praise text a long combo shows.</summary>
        public static GameObject Praise() => Engine.BuildAsset(() =>
        {
            var praise = Player.Build.Node("Praise");
            Player.Build.Add<GameplayAnimationText>(praise, "gameplayAnimator", Player.Build.Animator(praise),
                "animationText", Player.Build.Text(praise, "Text"));
            return praise;
        });

        /// <summary>The marker hint 1 flies to a cell; speed is in units per frame.</summary>
        public static GameObject HintObject() => Engine.BuildAsset(() =>
        {
            var marker = Player.Build.Image(null, "Hint Object", "Hint Star").gameObject;
            Player.Build.Add<HintObject>(marker, "speed", 25f);
            return marker;
        });

        private static SpriteRenderer Renderer(GameObject parent, string name, string sprite, bool active = true)
        {
            var go = name == null ? parent : Player.Build.Node(name, parent, active);
            var renderer = go.AddComponent<SpriteRenderer>();
            renderer.sprite = Player.Build.Sprite(sprite);
            return renderer;
        }
    }
}
