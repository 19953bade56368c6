// Stand-in for NGUI, the UI library: the widgets the game's scripts use, holding their state (text,
// colour, width) for the start to print; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour { public string text; }
public class UITexture : MonoBehaviour { public Color color; }
public class UISprite : MonoBehaviour { public int width; }
