/*
 * Extension methods that restyle a UILabel or UIButton from a state flag and return the same
 * object, so calls can be chained. Each method writes colours, gradient ends or the outline effect
 * directly onto the object. Nothing is stored between calls. Properties a method does not write
 * keep their old value, so when two helpers are applied to one label, the later one wins only for
 * the properties it sets.
 */
using UnityEngine;
using Valvador.UI;
using HRBall.DataModel;

public static class LableStyles
{
    /// <summary>
    /// Sets only the two gradient ends. Grayed picks the first pair; otherwise the top becomes pure
    /// white. Colour, effect and text are left untouched.
    /// </summary>
    public static UILabel Grayed(this UILabel label, bool grayed)
    {
        if (grayed)
        {
            label.gradientTop = new Color32(10, 100, 150, 255);
            label.gradientBottom = new Color32(130, 150, 200, 255);
        }
        else
        {
            label.gradientTop = new Color32(255, 255, 255, 255);
            label.gradientBottom = new Color32(130, 200, 230, 255);
        }

        return label;
    }

    /// <summary>
    /// This is the same gradient-only switch as Grayed, but with its own pair of colours. The
    /// non-grayed top is white here as well.
    /// </summary>
    public static UILabel TabGrayed(this UILabel label, bool grayed)
    {
        if (grayed)
        {
            label.gradientTop = new Color32(10, 150, 190, 255);
            label.gradientBottom = new Color32(10, 90, 190, 255);
        }
        else
        {
            label.gradientTop = new Color32(255, 255, 255, 255);
            label.gradientBottom = new Color32(170, 230, 250, 255);
        }

        return label;
    }

    /// <summary>
    /// The non-grayed pair is identical to TabGrayed's, so ButtonGrayed and TabGrayed differ only
    /// in the grayed state.
    /// </summary>
    public static UILabel ButtonGrayed(this UILabel label, bool grayed)
    {
        if (grayed)
        {
            label.gradientTop = new Color32(165, 165, 165, 255);
            label.gradientBottom = new Color32(100, 120, 140, 255);
        }
        else
        {
            label.gradientTop = new Color32(255, 255, 255, 255);
            label.gradientBottom = new Color32(170, 230, 250, 255);
        }

        return label;
    }

    /// <summary>
    /// The active flag is checked before grayed, so an inactive label always gets the first colour.
    /// For example, active false with grayed false still takes the first branch. Only the active,
    /// non-grayed case draws an outline.
    /// </summary>
    public static UILabel ButtonGrayed2(this UILabel label, bool grayed, bool active = true)
    {
        if (!active)
        {
            label.effectStyle = UILabel.Effect.None;
            label.color = new Color32(0, 68, 99, 255);
        }
        else if (grayed) 
        {
            label.effectStyle = UILabel.Effect.None;
            label.color = new Color32(0, 174, 255, 255);
        }
        else
        {
            label.effectStyle = UILabel.Effect.Outline;
            label.color = Color.white;
        }

        return label;
    }

    /// <summary>
    /// Both branches keep the outline on and change only the text and outline colours. The disabled
    /// outline has alpha 128, so it is drawn half transparent.
    /// </summary>
    public static UILabel ButtonGrayed3(this UILabel label, bool isEnable)
    {
        if (isEnable)
        {
            label.effectStyle = UILabel.Effect.Outline;
            label.color = new Color32(255, 255, 255, 255);
            label.effectColor = new Color32(0, 174, 255, 255);
        }
        else
        {
            label.effectStyle = UILabel.Effect.Outline;
            label.color = new Color32(123, 123, 123, 255);
            label.effectColor = new Color32(0, 0, 0, 128);
        }

        return label;
    }

    /// <summary>
    /// ButtonGrayed4 and ButtonGrayed5 share the enabled colour and differ only in the gray used
    /// when disabled. Neither draws an effect.
    /// </summary>
    public static UILabel ButtonGrayed4(this UILabel label, bool isEnable)
    {
        if (isEnable)
        {
            label.effectStyle = UILabel.Effect.None;
            label.color = new Color32(192, 240, 255, 255);
        }
        else
        {
            label.effectStyle = UILabel.Effect.None;
            label.color = new Color32(123, 123, 123, 255);
        }

        return label;
    }

    public static UILabel ButtonGrayed5(this UILabel label, bool isEnable)
    {
        if (isEnable)
        {
            label.effectStyle = UILabel.Effect.None;
            label.color = new Color32(192, 240, 255, 255);
        }
        else
        {
            label.effectStyle = UILabel.Effect.None;
            label.color = new Color32(180, 180, 180, 255);
        }

        return label;
    }

    /// <summary>
    /// All three PlayerName overloads have the same body for different player types. Each copies
    /// DisplayName into the label and resets its colour to white, overriding any colour a previous
    /// style set.
    /// </summary>
    public static UILabel PlayerName(this UILabel label, Player player)
    {
        label.text = player.DisplayName;
        label.color = Color.white;

        return label;
    }

    public static UILabel PlayerName(this UILabel label, IngamePlayer player)
    {
        label.text = player.DisplayName;
        label.color = Color.white;

        return label;
    }

    public static UILabel PlayerName(this UILabel label, PlayerOrigin playerOrigin)
    {
        label.text = playerOrigin.DisplayName;
        label.color = Color.white;

        return label;
    }

    /// <summary>
    /// Gradient-only switch. The inactive pair uses equal channel values, so both ends are grays.
    /// </summary>
    public static UILabel SkillActive(this UILabel label, bool active)
    {
        if (active)
        {
            label.gradientTop = new Color32(220, 240, 250, 255);
            label.gradientBottom = new Color32(120, 140, 170, 255);
        }
        else
        {
            label.gradientTop = new Color32(114, 114, 114, 255);
            label.gradientBottom = new Color32(76, 76, 76, 255);
        }

        return label;
    }

    /// <summary>
    /// Chooses only the text colour, by the batter flag. Gradient and effect are untouched.
    /// </summary>
    public static UILabel SkillInactive(this UILabel label, bool batter)
    {
        if (batter)
        {
            label.color = new Color32(80, 150, 180, 255);
        }
        else
        {
            label.color = new Color32(200, 120, 160, 255);
        }

        return label;
    }

    /// <summary>
    /// Looks up the child label named Label under the button's object. It then sets the button's
    /// isEnabled and the label's colours together, so the look always matches the enabled state.
    /// The enabled outline colour is the same as ButtonGrayed3's.
    /// </summary>
    public static UIButton ButtonEnabled(this UIButton button, bool enabled)
    {
        UILabel label = UIUtils.Find<UILabel>(button.gameObject, "Label");

        button.isEnabled = enabled;
        label.color = enabled ? Color.white : Color.gray;
        label.effectColor = enabled ? new Color32(0, 174, 255, 255) : new Color32(0, 0, 0, 128);

        return button;
    }
}
