/*
 * Shows a per-level minimap that slides in on request and marks the object named "GhostFace" and
 * each victim listed by VictimSpawner. The constructor loads the map sprite and the level's offset
 * and scale. Update fills the victim snapshot on its first call and closes the map again after 3
 * seconds on narrow screens. Draw converts world positions with worldToMap and paints markers with
 * drawIndicator. Enter is blocked, so ShowMap and ToggleDisplay are the only ways to show the map.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapWidget : WidgetGroup
{
    /// <summary>
    /// Pairs a victim with its cached transform, so Draw can read position and facing without
    /// fetching the transform each frame.
    /// </summary>
    struct MapVictim
    {
        public Victim victim;
        public Transform transform;
    }

    Vector2 hiddenMapPosition;
    SpriteWidget mapBackground;
    Texture2D positionIndicator;
    Texture2D positionIndicatorCop;
    Texture2D positionIndicatorCorpse;
    Texture2D visionIndication;
    Transform gfTransform;
    Vector2 mapOffset;
    Vector2 mapSize;
    float mapScale;
    bool initialised;
    float displayTime;
    List<MapVictim> victims;

    public MapWidget(int level) : base("MapWidget")
    {
        Vector2 mapPosition = new Vector2(0, 55);
        mapBackground = new SpriteWidget("Menu/Frame_Map");
        Rect imageDimensions = mapBackground.GetHitRect();
        // The hidden position lies up and left by 60% of the frame width and 80% of its height,
        // e.g. a 400x300 frame gives (-240,-240).
        float backgroundWidth = -(int)imageDimensions.width * 0.6f;
        float backgroundHeight = -(int)imageDimensions.height * 0.8f;
        hiddenMapPosition = new Vector2(backgroundWidth, backgroundHeight);

        AddWidget(mapBackground, mapPosition);

        SpriteWidget map = new SpriteWidget("HUD/Overview_LVL" + level);
        AddWidget(map, mapPosition);

        imageDimensions = map.GetHitRect();
        // Level is 1-based, so level 1 reads index 0 of the offset and scale tables. Subtracting
        // mapPosition cancels the 55-unit shift the map sprite was added with.
        mapOffset = new Vector2(imageDimensions.width / 2, imageDimensions.height / 2) + Constants.MiniMapOffset[level - 1] + (mapPosition * -1);
        mapSize = new Vector2(imageDimensions.width, imageDimensions.height);
        mapScale = Constants.MiniMapScale[level - 1];

        SetAnimation(new WidgetAnimation(hiddenMapPosition, Vector2.zero, 0.2f));

        gfTransform = GameObject.Find("GhostFace").transform;
        positionIndicator = ResourcesManager.Instance.GetTexture("HUD/Map_Indicator");
        positionIndicatorCop = ResourcesManager.Instance.GetTexture("HUD/Map_Indicator_Cop");
        positionIndicatorCorpse = ResourcesManager.Instance.GetTexture("HUD/Map_Indicator_Corpse");
        visionIndication = ResourcesManager.Instance.GetTexture("HUD/Map_IndicatorVision");

        initialised = false;
        displayTime = 0;
    }

    public override void Update(float deltaTime)
    {
        //for some reason this initialisation fails to find the victims
        if (!initialised)
        {
            // The flag is set before the list is built, so the snapshot is taken only once here;
            // later changes need UpdateVictimList.
            initialised = true;
            UpdateVictimList();
        }

        base.Update(deltaTime);

        if (state == State.Hidden)
        {            
            mapBackground.SetColor(Color.white);
        }
        else
        {
            mapBackground.SetColor(new Color(1f, 1f, 1f, 0.5f));    
            // Display time counts only while fully Active; after more than 3 seconds on screens
            // narrower than 1024 pixels the map closes itself.
            if (state == State.Active)
            {
                displayTime += deltaTime;
                if (displayTime > 3f && Screen.width < 1024)
                    ToggleDisplay();
            }
        }
    }

    public void UpdateVictimList()
    {
        // Rebuilds the snapshot from VictimSpawner.VictimList; victims spawned later stay off the
        // map until this runs again.
        victims = new List<MapVictim>(VictimSpawner.VictimList.Count);
        foreach (Victim victim in VictimSpawner.VictimList)
        {
            MapVictim victimInfo;
            victimInfo.victim = victim;
            victimInfo.transform = victim.transform;
            victims.Add(victimInfo);
        }
    }

    public override void Draw()
    {
        //goes behind the loading screen.
        GUI.depth = 1;
        wobbleAmount = 0;
        base.Draw();

        // Markers appear only in the Active state, not while the map is hidden or in any other
        // state.
        if (!initialised || state != State.Active)
            return;

        // Green marks the "GhostFace" object; GUI.color tints every DrawTexture until it is reset
        // to white at the end of Draw.
        GUI.color = Color.green;
        Vector2 position;

        worldToMap(gfTransform.position, out position);
        drawIndicator(ref position, gfTransform.rotation.eulerAngles.y, positionIndicator, true);

        foreach (MapVictim victim in victims)
        {
            worldToMap(victim.transform.position, out position);
            Texture2D indicator;

            // The colour is chosen by type before the death check, so a corpse keeps its blue or
            // red tint but loses its rotation and vision cone.
            if (victim.victim.victimType == Victim.VictimType.Cop)
            {
                GUI.color = Color.blue;
                indicator = positionIndicatorCop;
            }
            else
            {
                GUI.color = Color.red;
                indicator = positionIndicator;
            }

            bool isDead = victim.victim.GetFear().IsDead();
            if (isDead)
            {
                drawIndicator(ref position, positionIndicatorCorpse);                
            }
            else
            {
                drawIndicator(ref position, victim.transform.eulerAngles.y, indicator, true);
            }
        }

        GUI.color = Color.white;        
    }

    void worldToMap(Vector3 world, out Vector2 map)
    {
        // Scales the world position, then turns z into map y counted downward: scale 2, offset
        // (100,80), map height 256 and world (10,0,20) give (120,136).
        world = world * mapScale;
        map.x = world.x + mapOffset.x;
        map.y = mapSize.y - (world.z + mapOffset.y);        
    }

    void drawIndicator(ref Vector2 position, Texture2D indicator)
    {
        drawIndicator(ref position, 0, indicator, false);
    }

    void drawIndicator(ref Vector2 position, float angle, Texture2D indicator, bool vision)
    {
        // Draws an 8x8 marker centred on position before any rotation, so the marker itself stays
        // upright.
        GUI.DrawTexture(new Rect(position.x - 4, position.y - 4, 8, 8), indicator);

        if (vision)
        {
            // The matrix is saved and restored so that only the 32x32 vision texture turns by
            // angle degrees around the marker.
            Matrix4x4 backup = GUI.matrix;
            GUIUtility.RotateAroundPivot(angle, position * ResourcesManager.Instance.ScaleFactor);
            GUI.DrawTexture(new Rect(position.x - 16, position.y - 16, 32, 32), visionIndication);
            GUI.matrix = backup;
        }
    }

    /// <summary>
    /// Left empty so that normal entry does not show the map; ShowMap calls base.Enter itself when
    /// the map is hidden.
    /// </summary>
    public override void Enter()
    {
        //Only emergence when requested
    }

    public void ShowMap()
    {
        if (state == State.Hidden)
        {
            base.Enter();
            // Resetting displayTime gives each showing a fresh 3-second window on narrow screens.
            displayTime = 0;
        }
    }

    public void ToggleDisplay()
    {
        // Any state other than Hidden or Active leaves the map as it is.
        if (state == State.Hidden)
        {
            ShowMap();
        }
        else if (state == State.Active)
        {
            Exit();
        }
    }
}
