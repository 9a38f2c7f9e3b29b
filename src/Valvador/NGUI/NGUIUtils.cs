/*
 * Static helpers for NGUI: radio-button groups driven by an enum type, and fluent extension
 * methods that set a property on a label, sprite, texture, button, toggle or widget and return
 * that same object so calls can chain. The text helpers format strings or wrap them in NGUI color
 * markup, and the texture helpers load through TextureLoader or ResourceLoader.
 */
using System.Collections.Generic;
using Valvador.Resource;
using UnityEngine;

namespace Valvador.NGUI
{
    public static class NGUIUtils
    {
        /// <summary>
        /// EnumよりUIToggleのグループを作る
        /// </summary>
        public static void SetupRadioButtons<T>(GameObject go, System.Action<T> onChange)
        {
            // Toggles are paired with enum values by position: the i-th UIToggle found under go,
            // inactive ones included, stands for the i-th declared value, so there must be no more
            // toggles than values.
            var values = (T[])System.Enum.GetValues(typeof(T));
            var toggles = go.GetComponentsInChildren<UIToggle>(true);
            for (var i = 0; i < toggles.Length; i++)
            {
                var toggle = toggles[i];
                var value = values[i];
                // When its toggle turns on, the handler switches the other toggles off and reports
                // that toggle's value; a toggle turning off reports nothing. Each handler captures
                // its own toggle and value, declared inside the loop.
                EventDelegate.Add(toggle.onChange, () =>
                {
                    if (toggle.value)
                    {
                        foreach (var otherToggle in toggles)
                        {
                            if (otherToggle != toggle)
                            {
                                otherToggle.value = false;
                            }
                        }
                        onChange(value);
                    }
                });
            }
        }

        public static void SelectRadioButton<T>(GameObject go, T value)
        {
            var i = 0;
            var values = (T[])System.Enum.GetValues(typeof(T));
            foreach (var toggle in go.GetComponentsInChildren<UIToggle>(true))
            {
                // Uses the same positional pairing as SetupRadioButtons, turning on the toggles
                // whose paired value equals value and turning the rest off.
                toggle.value = EqualityComparer<T>.Default.Equals(value, values[i++]);
            }
        }

        public static UIPanel ClipOffset(this UIPanel panel, Vector2 clipOffset)
        {
            panel.clipOffset = clipOffset;
            return panel;
        }

        public static UILabel LocalizedText(this UILabel label, string key)
        {
            // Sets the text to whatever Localization.Get returns for the key.
            label.text = Localization.Get(key);
            return label;
        }

        public static UILabel LocalizedText(this UILabel label, string key, params object[] args)
        {
            // The localized string is the format pattern: a localized "{0} pts" with 5 gives "5
            // pts".
            return label.Text(string.Format(Localization.Get(key), args));
        }

        public static UILabel Text(this UILabel label, string text)
        {
            label.text = text;
            return label;
        }

        public static UILabel Text(this UILabel label, string fmt, params object[] args)
        {
            return label.Text(string.Format(fmt, args));
        }

        public static UILabel Text(this UILabel label, Color32 color, string text)
        {
            // Writes NGUI color markup from the RGB bytes, ignoring alpha: (255, 128, 0) and "Hi"
            // give "[FF8000]Hi[-]", where [-] ends the color.
            return label.Text(string.Format("[{0:X2}{1:X2}{2:X2}]{3}[-]", color.r, color.g, color.b, text));
        }

        public static UILabel Text(this UILabel label, Color32 color, string fmt, params object[] args)
        {
            // Formats first, then wraps the result in the color markup.
            return label.Text(color, string.Format(fmt, args));
        }

        public static UILabel BitmapFont(this UILabel label, UIFont font)
        {
            label.bitmapFont = font;
            return label;
        }

        public static UILabel FontSize(this UILabel label, int fontSize)
        {
            label.fontSize = fontSize;
            return label;
        }

        public static UILabel EffectColor(this UILabel label, Color effectColor)
        {
            label.effectColor = effectColor;
            return label;
        }

        public static UILabel Gradient(this UILabel label, Color top, Color bottom)
        {
            label.gradientTop = top;
            label.gradientBottom = bottom;
            return label;
        }

        public static UISprite SpriteName(this UISprite sprite, string fmt, params object[] args)
        {
            // Example: "icon_{0}" with 3 sets the sprite name "icon_3".
            return sprite.SpriteName(string.Format(fmt, args));
        }

        public static UISprite SpriteName(this UISprite sprite, string spriteName)
        {
            sprite.spriteName = spriteName;
            return sprite;
        }

        public static UITexture MainTexture(this UITexture texture, Texture tex)
        {
            texture.mainTexture = tex;
            return texture;
        }

        public static UITexture Load(this UITexture texture, string path, bool makePixelPerfect = true)
        {
            // Reuses the object's TextureLoader or adds one; MakePixelPerfect is assigned before
            // TextureName, so it is already in place when the name is set.
            var loader = texture.GetComponent<TextureLoader>();
            if (loader == null)
            {
                loader = texture.gameObject.AddComponent<TextureLoader>();
            }
            loader.MakePixelPerfect = makePixelPerfect;
            loader.TextureName = path;
            return texture;
        }

        public static UITexture LoadAsyncFrom(this UITexture tex, string assetBundleName, string path, bool makePixelPerfect = false)
        {
            // The texture is cleared at once and assigned in the callback, so the method returns
            // before the load finishes; pixel-perfect sizing runs only after assignment.
            tex.mainTexture = null;
            ResourceLoader.Instance.LoadAsyncFrom<Texture>(assetBundleName, path, t =>
            {
                tex.mainTexture = t;
                if (makePixelPerfect)
                {
                    tex.MakePixelPerfect();
                }
            });
            return tex;
        }

        public static UIButton IsEnabled(this UIButton button, bool enabled)
        {
            button.isEnabled = enabled;
            return button;
        }

        public static UIButton SpriteName(this UIButton button, string normalSprite = null, string hoverSprite = null, string pressedSprite = null, string disabledSprite = null)
        {
            // A null argument leaves that state's sprite unchanged, so callers can set only some
            // of them.
            if (normalSprite != null)
            {
                button.normalSprite = normalSprite;
            }
            if (hoverSprite != null)
            {
                button.hoverSprite = hoverSprite;
            }
            if (pressedSprite != null)
            {
                button.pressedSprite = pressedSprite;
            }
            if (disabledSprite != null)
            {
                button.disabledSprite = disabledSprite;
            }
            return button;
        }

        public static UIButtonMessage Target(this UIButtonMessage button, GameObject target, string functionName = null)
        {
            button.target = target;
            // A null functionName keeps the button's current function name.
            if (functionName != null)
            {
                button.functionName = functionName;
            }
            return button;
        }

        public static UIButtonMessage FunctionName(this UIButtonMessage button, string functionName)
        {
            button.functionName = functionName;
            return button;
        }

        public static UIToggle Value(this UIToggle toggle, bool value)
        {
            toggle.value = value;
            return toggle;
        }

        /// <summary>
        /// The generic type keeps the concrete widget type through the chain, so
        /// label.Color(c).Text("x") compiles because Color returns UILabel.
        /// </summary>
        public static T Color<T>(this T widget, Color color) where T : UIWidget
        {
            widget.color = color;
            return widget;
        }

        public static T Width<T>(this T widget, int width) where T : UIWidget
        {
            widget.width = width;
            return widget;
        }

        public static T Height<T>(this T widget, int height) where T : UIWidget
        {
            widget.height = height;
            return widget;
        }

        public static T Size<T>(this T widget, int? width = null, int? height = null) where T : UIWidget
        {
            // A null width or height keeps the current value.
            if (width != null)
            {
                widget.width = width.Value;
            }
            if (height != null)
            {
                widget.height = height.Value;
            }
            return widget;
        }

        public static T Depth<T>(this T widget, int depth) where T : UIWidget
        {
            widget.depth = depth;
            return widget;
        }

        public static T SetActive<T>(this T widget, bool value) where T : UIWidget
        {
            // Activates or deactivates the whole GameObject, whereas Enabled only switches the
            // widget component.
            widget.gameObject.SetActive(value);
            return widget;
        }

        public static T Enabled<T>(this T widget, bool enabled) where T : UIWidget
        {
            widget.enabled = enabled;
            return widget;
        }
    }
}
