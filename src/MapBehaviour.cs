/*
 * Draws a centred map with an animated sprite that walks through the listed map points, then
 * reports completion. Start lays out the rects and disables the component, and the static Begin
 * enables the last started instance. Update then fades the GUI in, steps the sprite frame every
 * 0.3 s while lerping between consecutive points, fades out after the last point and raises the
 * static Finished event with the game object as sender.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapBehaviour : MonoBehaviour
{
    public float Scale;
    public Texture2D Map;
    public Texture2D[] Prince;
    public List<Vector2> Positions;
    private float FrameTime;
    private int PrinceCount;

    public static event System.EventHandler Finished;

    private Rect PrinceRect;
    private Rect MapRect;

    private int MovementCount;
    private int MovementCountNext;
    private float MovementLerp;
    private float PrinceFrameTime = 0.100f;
    private Vector2 PrincePosition;

    private bool IsFinished;

    float mainScale;

    private bool begin;
    private Color GUIColor;

    /// <summary>
    /// Set in Start, so Begin reaches the most recently started map.
    /// </summary>
    private static MapBehaviour Instance;


    // Use this for initialization
    void Start()
    {
        Instance = this;
        // Alpha starts at -1, so the fade-in ticks about 50 times before anything shows and about
        // 100 times before the walk begins.
        GUIColor = new Color(1, 1, 1, -1);
        mainScale = ResolutionBevahivour.MainScale;

        //Coloca o Mapa no Centro
        MapRect = new Rect(((Screen.width - (Map.width * Scale)) / 2), ((Screen.height - (Map.height * Scale)) / 2), Map.width * Scale, Map.height * Scale);

        // Positions needs at least two points, since Update lerps toward index 1.
        PrincePosition = Positions[MovementCount];
        //Coloca Princesa 
        PrinceRect.x = (int)((MapRect.x) + (PrincePosition.x * Scale));
        PrinceRect.y = (int)((MapRect.y) + (PrincePosition.y * Scale));
        PrinceRect = new Rect(PrinceRect.x, PrinceRect.y, Prince[0].width * Scale, Prince[PrinceCount].height * Scale);
        // MovementCountNext now runs one point ahead of MovementCount.
        MovementCountNext++;

        // Stays off, drawing nothing, until Begin is called.
        this.enabled = false;
    }

    public static void Begin()
    {
        if (Instance != null)
        {
            Instance.enabled = true;
            Instance.begin = true;
        }
    }

    void OnGUI()
    {
        GUI.color = GUIColor;
        GUI.DrawTexture(MapRect, Map);
        GUI.DrawTexture(PrinceRect, Prince[PrinceCount]);
    }

    void Update()
    {

        if (begin)
        {
            if (Time.time > FrameTime)
            {
                // Ticks at most every 0.015 s but only once per frame, so a slower frame rate
                // slows the fades and the walk.
                FrameTime = Time.time + 0.015f;

                if (!IsFinished)
                {
                    if (GUIColor.a <= 1)
                        GUIColor.a += 0.02f;
                    else
                    {

                        if (Time.time > PrinceFrameTime)
                        {
                            PrinceFrameTime = Time.time + 0.300f;
                            PrinceCount++;
                            PrinceCount = PrinceCount % Prince.Length;
                        }

                        //Cria a Lerp entre os pontos do Mapa
                        PrincePosition = Vector2.Lerp(Positions[MovementCount], Positions[MovementCountNext], MovementLerp);

                        //Coloca Princesa 
                        PrinceRect.x = (int)((MapRect.x) + (PrincePosition.x * Scale));
                        PrinceRect.y = (int)((MapRect.y) + (PrincePosition.y * Scale));

                        // 0.01 per tick gives about 100 ticks per segment; past 1 it resets and
                        // moves on to the next pair of points.
                        MovementLerp += 0.01f;

                        //Olha Também se o Movimento acabou
                        if (MovementLerp > 1)
                        {
                            MovementLerp = 0;
                            MovementCount++;
                            MovementCountNext++;

                            // With 4 points, the walk ends after segments 0-1, 1-2 and 2-3.
                            if (MovementCountNext >= Positions.Count)
                            {
                                IsFinished = true;
                            }
                        }
                    }
                }
                else
                {
                    // At 0.007 per tick, the fade from 1 to 0 takes about 143 ticks.
                    if (GUIColor.a >= 0)
                        GUIColor.a -= 0.007f;
                    else
                    {
                        // Without subscribers the event is not raised and the component stays
                        // enabled, checking again each tick.
                        if (Finished != null)
                        {
                            Finished(this.gameObject, System.EventArgs.Empty);
                            this.enabled = false;
                        }
                    }
                }
            }
        }
    }
}
