/*
 * Wires up and switches tab UIs. Buttons sit under a "TabButtons" child, one named after each
 * value of enum T, and content objects carry the same names directly under the root. SetupTabs
 * registers a click handler for each enum value, defaulting to SelectTab. SelectTab walks all
 * values, disabling the chosen button, re-enabling the others, and showing only the matching
 * content.
 */
using System;
using Valvador.UI;
using UnityEngine;

public static class LayerUtils
{
    private const string TabButtonsName = "TabButtons";

    public static void SetupTabs<T>(GameObject go, Action<GameObject, T> action = null)
    {
        foreach (T tab in Enum.GetValues(typeof (T)))
        {
            // A per-iteration copy, so each button's lambda invokes its own tab value.
            var currentTab = tab;
            EventDelegate.Add(go.Find<UIButton>(TabButtonsName + "/{0}", currentTab).onClick,
                () => (action ?? SelectTab).Invoke(go, currentTab));
        }
    }

    public static void SelectTab<T>(GameObject go, T selectedTab)
    {
        foreach (T tab in Enum.GetValues(typeof (T)))
        {
            var isSelected = tab.Equals(selectedTab);

            var tabButtons = go.Find(TabButtonsName + "/{0}", tab);
            var content = go.transform.FindChild(tab.ToString()).CachedGameObject();
            var bgName = tabButtons.GetComponent<UISprite>().ValvadorSafe().spriteName;
            // The selected tab's button is disabled, so clicking the current tab does nothing.
            tabButtons.GetComponent<UIButton>().isEnabled = !isSelected;

            foreach (var label in tabButtons.GetComponentsInChildren<UILabel>(true))
            {
                label.TabGrayed(!isSelected);
            }

            // Only tabs whose background sprite name starts with "tap_B_" have their "Piece"
            // sprites swapped between on and off.
            if (bgName.StartsWith("tap_B_"))
            {
                foreach (var sprite in tabButtons.transform.FindAll<UISprite>("Piece"))
                {
                    sprite.spriteName = !isSelected ? "tap_B_off_piece" : "tap_B_on_piece";
                }
            }

            var enabledGameObject = go.Find(TabButtonsName + "/{0}/Enabled", tab);
            // The Enabled and Disabled children are optional; Enabled shows on unselected tabs and
            // Disabled on the selected one.
            if (enabledGameObject != null)
            {
                enabledGameObject.SetActive(!isSelected);
            }

            var disabledGameObject = go.Find(TabButtonsName + "/{0}/Disabled", tab);
            if (disabledGameObject != null)
            {
                disabledGameObject.SetActive(isSelected);
            }
            if (content != null)
            {
                content.SetActive(isSelected);
            }
        }
    }

    public static void SetupTabs<T>(this UILayer layer, Action<GameObject, T> action = null)
    {
        SetupTabs(layer.CachedGameObject(), action);
    }

    public static void SelectTab<T>(this UILayer layer, T selectedTab)
    {
        SelectTab(layer.CachedGameObject(), selectedTab);
    }
}
