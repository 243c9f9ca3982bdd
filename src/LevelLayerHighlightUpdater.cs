/*
 * Drives the title bar and content bar highlight Images of a level layer through fixed color sets:
 * correct, erroneous, invisible, and active colors for left- and right-hand branches. Start finds
 * the GUI Methods, parses hex strings from Utilities.Constants and starts both bars invisible. The
 * public Set methods recolor both bars at once. Update watches the title bar color and, once it
 * has held steady for a frame while playback is not running, blanks both bars a single time.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLayerHighlightUpdater : MonoBehaviour
{
    /// <summary>
    /// Both objects need an Image, since Start reads one from each and every Set method writes to
    /// them.
    /// </summary>
    public GameObject levelTitleBarHighlightObject;
    public GameObject contentBarHighlightObject;
    private Utilities.Methods Methods;
    /// <summary>
    /// Set once the bars have been blanked after playback stopped; cleared whenever the title bar
    /// color changes.
    /// </summary>
    private bool hasReset;
    private Image levelTitleBarHighlight;
    private Image contentBarHighlight;
    private Image underlineHighlight;

    //Colors
    private static Color invisibleColor;
    /// <summary>
    /// These colors are static, so every instance shares them and each Start rewrites them;
    /// previousColor is kept per instance, since each watches its own title bar.
    /// </summary>
    private Color previousColor;
    private static Color erroneousColorTitleBar;
    private static Color erroneousColorContentBar;
    private static Color correctColorTitleBar;
    private static Color correctColorContentBar;
    private static Color activeColorTitleBarLHS;
    private static Color activeColorContentBarLHS;
    private static Color activeColorTitleBarRHS;
    private static Color activeColorContentBarRHS;

    /// <summary>
    /// Must run before any Set method, as it fills the Image references and the shared colors those
    /// methods use.
    /// </summary>
    void Start()
    {
        Methods = GameObject.FindWithTag("GUI").GetComponent<Utilities.Methods>();
        levelTitleBarHighlight = levelTitleBarHighlightObject.GetComponent<Image>();
        contentBarHighlight = contentBarHighlightObject.GetComponent<Image>();

        //Color parsing
        Color invisibleColorLocal, correctColorContentBarLocal, correctColorTitleBarLocal, erroneousColorContentBarLocal, erroneousColorTitleBarLocal, activeColorTitleBarLHSLocal, activeColorContentBarLHSLocal, activeColorTitleBarRHSLocal, activeColorContentBarRHSLocal, redLineColor, blueLineColor, purpleLineColor;
        // Each hex string is parsed into a local; the nine highlight colors are then copied into
        // the static fields below.
        ColorUtility.TryParseHtmlString(Utilities.Constants.InvisibleHighlightColor, out invisibleColorLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.CorrectContentBarHighlightColor, out correctColorContentBarLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.CorrectLevelTitleBarHighlightColor, out correctColorTitleBarLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.ErroneousContentBarHighlightColor, out erroneousColorContentBarLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.ErroneousLevelTitleBarHighlightColor, out erroneousColorTitleBarLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.ActiveLevelTitleBarHighlightColorLHS, out activeColorTitleBarLHSLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.ActiveContentBarHighlightColorLHS, out activeColorContentBarLHSLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.ActiveLevelTitleBarHighlightColorRHS, out activeColorTitleBarRHSLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.ActiveContentBarHighlightColorRHS, out activeColorContentBarRHSLocal);
        ColorUtility.TryParseHtmlString(Utilities.Constants.RedLineColor, out redLineColor);
        ColorUtility.TryParseHtmlString(Utilities.Constants.BlueLineColor, out blueLineColor);
        ColorUtility.TryParseHtmlString(Utilities.Constants.PurpleLineColor, out purpleLineColor);

        //Assign color values
        invisibleColor = invisibleColorLocal;
        correctColorContentBar = correctColorContentBarLocal;
        correctColorTitleBar = correctColorTitleBarLocal;
        erroneousColorContentBar = erroneousColorContentBarLocal;
        erroneousColorTitleBar = erroneousColorTitleBarLocal;
        activeColorTitleBarLHS = activeColorTitleBarLHSLocal;
        activeColorContentBarLHS = activeColorContentBarLHSLocal;
        activeColorTitleBarRHS = activeColorTitleBarRHSLocal;
        activeColorContentBarRHS = activeColorContentBarRHSLocal;

        // Seeding previousColor with the invisible color means the first Update sees no change
        // after SetInvisibleColor.
        previousColor = invisibleColor;
        SetInvisibleColor();
    }

    public void SetCorrectColor()
    {
        levelTitleBarHighlight.color = correctColorTitleBar;
        contentBarHighlight.color = correctColorContentBar;
    }

    /// <summary>
    /// Set colors to LHS branch.
    /// </summary>
    public void SetActiveColorLHS()
    {
        // Logs the hex strings from Constants rather than the parsed Color values.
        Debug.Log($"Setting {transform.name} active color to LHS color ({Utilities.Constants.ActiveLevelTitleBarHighlightColorLHS} and {Utilities.Constants.ActiveContentBarHighlightColorLHS})");
        levelTitleBarHighlight.color = activeColorTitleBarLHS;
        contentBarHighlight.color = activeColorContentBarLHS;
    }

    /// <summary>
    /// Set colors to RHS branch.
    /// </summary>
    public void SetActiveColorRHS()
    {
        Debug.Log($"Setting {transform.name} active color to RHS color ({Utilities.Constants.ActiveLevelTitleBarHighlightColorRHS} and {Utilities.Constants.ActiveContentBarHighlightColorRHS})");
        levelTitleBarHighlight.color = activeColorTitleBarRHS;
        contentBarHighlight.color = activeColorContentBarRHS;
    }

    public void SetErroneousColor()
    {
        levelTitleBarHighlight.color = erroneousColorTitleBar;
        contentBarHighlight.color = erroneousColorContentBar;
    }

    public void SetInvisibleColor()
    {
        levelTitleBarHighlight.color = invisibleColor;
        contentBarHighlight.color = invisibleColor;
    }

    /// <summary>
    /// Only the title bar color is watched. Example: while stopped, SetCorrectColor changes the
    /// bar; next frame the color differs from previousColor, so it is recorded and hasReset
    /// cleared; the frame after, the colors match and playback is not running, so both bars go
    /// invisible. That change causes one more record-and-clear, then one more SetInvisibleColor
    /// with no visible effect, after which hasReset stays true.
    /// </summary>
    void Update()
    {
        if (previousColor != levelTitleBarHighlight.color)
        {
            previousColor = levelTitleBarHighlight.color;
            hasReset = false;
        }
        else if (!(Methods.isPlayButtonActive && !Methods.isStopButtonActive) && !hasReset)
        {
            hasReset = true;
            SetInvisibleColor();
        }
    }
}
