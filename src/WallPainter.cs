/*
 * Tracks the paint on each wall face and lets the player buy and apply wall paints.
 * PaintWall(FloorPaint) switches to painting mode and picks a paint. Each frame, Update previews
 * it on the hovered wall through DemoView; on a left click it charges for the paint, records it in
 * the per-position Wall table and adjusts the decor of the cell on the clicked side. UpdateWall
 * resets only the brick faces of a wall, FlipWall swaps the faces when a wall's rotation changes,
 * and GetTextureFromWall blends the two face textures into one cached render texture. Save and
 * Load write and read the whole table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class WallPainter : Singleton<WallPainter>, ISaveable {
    /// <summary>
    /// Keyed by the wall's exact world position. An entry is created the first time a wall is
    /// hovered, clicked or updated, and it starts as brick on both faces.
    /// </summary>
    Dictionary<Vector3, Wall> paitedWalls = new Dictionary<Vector3, Wall>();

    /// <summary>
    /// Blended textures keyed by their texture pair, so each pair is rendered once and shared by
    /// every wall that uses it; nothing here removes entries.
    /// </summary>
    Dictionary<TextureCombination, Texture> textureCache = new Dictionary<TextureCombination, Texture>();

    public Texture brickMixed;
    public Texture brickOutside;
    public Texture brickInside;

    public Texture outsideMask;
    public Texture insideMask;
    public FloorPaint currentWallTexture;

    public Material textureCreator;

    WallPlacer wallPlacer;

    public Texture[] textures;
    public FloorPaint[] floorPaints;

    /// <summary>
    /// Default colors paired with the brick textures; GetPillarColor also falls back to them for
    /// walls with no entry.
    /// </summary>
    public Color Inside;
    public Color Outside;

    /// <summary>
    /// The wall showing a preview, whose stored texture must be put back before another wall is
    /// previewed or painting mode ends.
    /// </summary>
    GameObject previousWall;
    // Start is called before the first frame update
    void Start() {
        wallPlacer = Singleton<Grid>.Instance.gameObject.GetComponent<WallPlacer>();    
    }

    // Update is called once per frame
    void Update() {
        // Leaving painting mode drops the chosen paint, so returning to it needs a new PaintWall
        // call, and puts the previewed wall back to its stored paint.
        if (ObjectManager.placementMode != PlacementMode.Painting) {
            currentWallTexture = null;
            if (previousWall != null) {
                previousWall.GetComponent<Renderer>().material.SetTexture("_MainTex", GetTextureFromWall(paitedWalls[previousWall.transform.position].insidePaint, paitedWalls[previousWall.transform.position].outsidePaint));
                previousWall = null;
            }
            return;
        }

        // Painting mode with no chosen paint does nothing until PaintWall(FloorPaint) sets one.
        if (currentWallTexture == null) {
            return;
        }

        // The preview runs first; on a click, the stored data is then updated and redrawn over the
        // preview.
        DemoView();

        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject()) {
            GameObject hit = MouseInput.GetObject();
            // A hit whose normal points straight up is the top of a wall, which has no paintable
            // face.
            if (hit == null || Singleton<MouseInput>.Instance.lastNormal == Vector3.up) {
                return;
            }

            // A normal facing against the wall's forward axis marks the outside face, and the
            // matching mask is set on the shared material.
            if (Vector3.Dot(hit.transform.forward, Singleton<MouseInput>.Instance.lastNormal) < 0) {
                textureCreator.SetTexture("_MaskTex2", outsideMask);
            }
            else {
                textureCreator.SetTexture("_MaskTex2", insideMask);
            }


            if (hit != null) {
                if (wallPlacer.IsWall(MouseInput.GetObject()) && Singleton<MoneyManager>.Instance.money >= 0) {

          
                    if (!paitedWalls.ContainsKey(hit.transform.position)) {
                        paitedWalls.Add(hit.transform.position, new Wall(brickInside, brickOutside, Outside, Inside, hit.transform.rotation));
                    }


                    // Either face is painted only once it is paid for; SpendMoney refuses when the
                    // money is short.
                    if (Vector3.Dot(hit.transform.forward, Singleton<MouseInput>.Instance.lastNormal) < 0) {
                        // Only a change of paint is charged: if the face already shows the paint's
                        // first texture by name, SpendMoney is skipped and repainting is free.
                        if (paitedWalls[hit.transform.position].outsidePaint.name != currentWallTexture.textures[0].name && !Singleton<MoneyManager>.Instance.SpendMoney(hit.transform.position, currentWallTexture.price, MoneyType.Other)) {
                            return;
                        }
                        // The decor cell is found half a unit out along the clicked normal. For
                        // example, a wall at (2, 0, 3) clicked on a face with normal (0, 0, -1)
                        // samples (2, 0, 2.5), the cell on the clicked side.
                        PaintWall(paitedWalls[hit.transform.position].outsidePaint, currentWallTexture, Singleton<Grid>.Instance.CellFromWorldPoint(hit.transform.position + Singleton<MouseInput>.Instance.lastNormal * 0.5f), hit.transform.position);
                        // The outside face stores the paint's first texture, and its color goes
                        // into insideColor, the value GetPillarColor returns when inside is true.
                        paitedWalls[hit.transform.position].outsidePaint = currentWallTexture.textures[0];
                        paitedWalls[hit.transform.position].insideColor = currentWallTexture.color;
                    }
                    else {
                        if (paitedWalls[hit.transform.position].insidePaint.name != currentWallTexture.textures[0].name && !Singleton<MoneyManager>.Instance.SpendMoney(hit.transform.position, currentWallTexture.price, MoneyType.Other)) {
                            return;
                        }
                        PaintWall(paitedWalls[hit.transform.position].insidePaint, currentWallTexture, Singleton<Grid>.Instance.CellFromWorldPoint(hit.transform.position + Singleton<MouseInput>.Instance.lastNormal * 0.5f), hit.transform.position);
                        paitedWalls[hit.transform.position].insidePaint = currentWallTexture.textures[0];
                        paitedWalls[hit.transform.position].outsideColor = currentWallTexture.color;
                    }

                    // Redraws from the stored pair, replacing the preview, then refreshes the
                    // pillars at this wall's position.
                    hit.GetComponent<Renderer>().material.SetTexture("_MainTex", GetTextureFromWall(paitedWalls[hit.transform.position].insidePaint, paitedWalls[hit.transform.position].outsidePaint));
                    Singleton<Grid>.Instance.gameObject.GetComponent<WallPlacer>().UpdatePillars( hit.transform.position);
                }
            }
        }
    }

    void DemoView() {
        // Each frame starts by restoring the last previewed wall to its stored textures, so a
        // preview lasts only while that wall stays hovered.
        if (previousWall != null) {
            previousWall.GetComponent<Renderer>().material.SetTexture("_MainTex", GetTextureFromWall(paitedWalls[previousWall.transform.position].insidePaint, paitedWalls[previousWall.transform.position].outsidePaint));
        }
        previousWall = null;
        GameObject hit = MouseInput.GetObject();
        if (hit == null || Singleton<MouseInput>.Instance.lastNormal == Vector3.up) {
            return;
        }

        if (Vector3.Dot(hit.transform.forward, Singleton<MouseInput>.Instance.lastNormal) < 0) {
            textureCreator.SetTexture("_MaskTex2", outsideMask);
        }
        else {
            textureCreator.SetTexture("_MaskTex2", insideMask);
        }


        if (hit != null) {
            if (wallPlacer.IsWall(MouseInput.GetObject())) {


                // Hovering alone creates the default brick entry, so both preview and painting can
                // read stored faces.
                if (!paitedWalls.ContainsKey(hit.transform.position)) {
                    paitedWalls.Add(hit.transform.position, new Wall(brickInside, brickOutside, Outside, Inside, hit.transform.rotation));
                }


                Wall paintedWall = paitedWalls[hit.transform.position];
                // A separate Wall built from the stored one, so the preview leaves the stored
                // paint untouched.
                Wall newWallStats = new Wall(paintedWall.insidePaint, paintedWall.outsidePaint, paintedWall.outsideColor, paintedWall.insideColor, hit.transform.rotation);

                if (Vector3.Dot(hit.transform.forward, Singleton<MouseInput>.Instance.lastNormal) < 0) {
                    newWallStats.outsidePaint = currentWallTexture.textures[0];
                    newWallStats.insideColor = currentWallTexture.color;
                }
                else {
                    newWallStats.insidePaint = currentWallTexture.textures[0];
                    newWallStats.outsideColor= currentWallTexture.color;
                }


                hit.GetComponent<Renderer>().material.SetTexture("_MainTex", GetTextureFromWall(newWallStats.insidePaint, newWallStats.outsidePaint));
                Singleton<Grid>.Instance.gameObject.GetComponent<WallPlacer>().UpdatePillars(hit.transform.position);
                // Remembered so that the next frame, or leaving painting mode, restores it.
                previousWall = hit;
            }
        }
    }

    /// <summary>
    /// Only faces that still show a brick texture change; a face with bought paint keeps it. A wall
    /// with no entry gets a new one: Mixed uses inside brick and outside brick, while Outside and
    /// Inside put that one brick on both faces. For example, under Outside an existing wall with
    /// paint on one face and inside brick on the other keeps the paint and turns the brick to
    /// outside brick.
    /// </summary>
    public void UpdateWall(GameObject wall, WallTextureType type) {
        if (type == WallTextureType.Mixed) {
            if (!paitedWalls.ContainsKey(wall.transform.position)) {
                paitedWalls.Add(wall.transform.position, new Wall(brickInside, brickOutside, Outside, Inside, wall.transform.rotation));
            }
            else {
                if (paitedWalls[wall.transform.position].outsidePaint == brickOutside || paitedWalls[wall.transform.position].outsidePaint == brickInside) {
                    paitedWalls[wall.transform.position].outsidePaint = brickInside;
                    paitedWalls[wall.transform.position].insideColor = Inside;
                }
                if (paitedWalls[wall.transform.position].insidePaint == brickInside || paitedWalls[wall.transform.position].insidePaint == brickOutside) {
                    paitedWalls[wall.transform.position].insidePaint = brickOutside;
                    paitedWalls[wall.transform.position].outsideColor = Outside;
                }
            }
        }

        if (type == WallTextureType.Outside) {
            if (!paitedWalls.ContainsKey(wall.transform.position)) {
                paitedWalls.Add(wall.transform.position, new Wall(brickOutside, brickOutside, Outside, Outside, wall.transform.rotation));

            }

            else {
                if (paitedWalls[wall.transform.position].outsidePaint == brickInside) {
                    paitedWalls[wall.transform.position].outsidePaint = brickOutside;
                    paitedWalls[wall.transform.position].insideColor = Outside;
                }
                if (paitedWalls[wall.transform.position].insidePaint == brickInside) {
                    paitedWalls[wall.transform.position].insidePaint = brickOutside;
                    paitedWalls[wall.transform.position].outsideColor = Outside;
                }
            }
        }

        if (type == WallTextureType.Inside) {
            if (!paitedWalls.ContainsKey(wall.transform.position)) {
                paitedWalls.Add(wall.transform.position, new Wall(brickInside, brickInside, Inside, Inside, wall.transform.rotation));
            }
            else {
                if (paitedWalls[wall.transform.position].insidePaint == brickOutside) {
                    paitedWalls[wall.transform.position].insidePaint = brickInside;
                    paitedWalls[wall.transform.position].outsideColor = Inside;
                }
                if (paitedWalls[wall.transform.position].outsidePaint == brickOutside) {
                    paitedWalls[wall.transform.position].outsidePaint = brickInside;
                    paitedWalls[wall.transform.position].insideColor = Inside;
                }
            }
        }
       
       
        // The entry can still be missing when type matches none of the three cases.
        if (paitedWalls.ContainsKey(wall.transform.position)) {
            wall.GetComponent<Renderer>().material.SetTexture("_MainTex", GetTextureFromWall(paitedWalls[wall.transform.position].insidePaint, paitedWalls[wall.transform.position].outsidePaint));
        }
        Singleton<Grid>.Instance.gameObject.GetComponent<WallPlacer>().UpdatePillars(wall.transform.position);


    }

    /// <summary>
    /// Walls with no entry report the default colors.
    /// </summary>
    public Color GetPillarColor(GameObject wall, bool inside) {
        if (!paitedWalls.ContainsKey(wall.transform.position)) {
            if (inside) {
                return Inside;
            }
            else {
                return Outside;
            }
        }
        if (inside) {
            return paitedWalls[wall.transform.position].insideColor;
        }
        else {
            return paitedWalls[wall.transform.position].outsideColor;

        }
    }

    /// <summary>
    /// texture1 becomes the material's _TargetWallTexture and texture2 is the Blit source; callers
    /// pass the inside paint first and the outside paint second.
    /// </summary>
    public Texture GetTextureFromWall(Texture texture1, Texture texture2) {
        TextureCombination combo = new TextureCombination(texture1, texture2);
        if (textureCache.ContainsKey(combo)) {
            return textureCache[combo];
        }
        else {
            // A 1024 by 1024 target with a 24-bit depth buffer, created once per texture pair.
            RenderTexture texture = new RenderTexture(1024, 1024, 24);
            // The mask is reset to insideMask before rendering, so every cached blend is built
            // with the same mask whichever face was hovered.
            textureCreator.SetTexture("_MaskTex2", insideMask);
            textureCreator.SetTexture("_TargetWallTexture", texture1);
            Graphics.Blit(texture2, texture, textureCreator);
            textureCache.Add(combo, texture);
            return texture;
        }
    }

    /// <summary>
    /// Returns early for an unknown position or an unchanged rotation. Otherwise it records the new
    /// rotation; unless the wall is brick on both faces, it swaps both paints and their paired
    /// colors. w is the stored object, so the swaps change the table entry in place.
    /// </summary>
    public void FlipWall(Vector3 wall, Quaternion newRotation) {
        if (!paitedWalls.ContainsKey(wall)) {
            return;
        }

        if (paitedWalls[wall].wallRotation == newRotation) {
            return;
        }

        paitedWalls[wall].wallRotation = newRotation;

        Wall w = paitedWalls[wall];
        
        // A wall counts as brick-only when each face holds either brick texture, in any mix.
        if (w.insidePaint == brickInside || w.insidePaint == brickOutside) {
            if (w.outsidePaint == brickInside || w.outsidePaint == brickOutside) {
                return;
            }
        }
        Texture temp = w.outsidePaint;
        Color tempColor = w.insideColor;

        w.outsidePaint = w.insidePaint;
        w.insidePaint = temp;
        w.insideColor = w.outsideColor;
        w.outsideColor = tempColor;

    }


    /// <summary>
    /// Adds the decor difference between the new paint and the old one to the cell; an old texture
    /// that belongs to no paint, such as plain brick, counts as decor 0.
    /// </summary>
    public void PaintWall(Texture oldTexture, FloorPaint paint, GridCell cell, Vector3 wallPosition) {
        FloorPaint oldPaint = GetFloorPaint(oldTexture);

        // The same paint means no change to the cell's stats.
        if (oldPaint == paint ) {
            return;
        }

        CellStats stats = new CellStats();
        // Example: replacing a paint of decor 2 with one of decor 5 adds 3 to the cell, and
        // switching back adds -3.
        stats.Decor = paint.decor - (oldPaint != null ? oldPaint.decor : 0);
        Singleton<Grid>.Instance.AddCellStats(cell, stats);
    }

    /// <summary>
    /// The mode is set before the paint is stored, because Update discards the paint whenever the
    /// mode is anything but Painting.
    /// </summary>
    public void PaintWall(FloorPaint texture) {
        Singleton<ObjectManager>.Instance.SetPlacementMode(PlacementMode.Painting);
        currentWallTexture = texture;
    }

    /// <summary>
    /// Unknown names fall back to brickOutside, which keeps Load working for any saved name.
    /// </summary>
    public Texture GetTextureFromName(string name) {
        for (int i = 0; i < textures.Length; i++) {
            if (textures[i].name == name) {
                return textures[i];
            }
        }
        return brickOutside;
    }
    /// <summary>
    /// Matches by texture name against every texture of every paint and returns the first paint
    /// found, or null when no paint lists a texture with that name.
    /// </summary>
    public FloorPaint GetFloorPaint(Texture texture) {
        for (int i = 0; i < floorPaints.Length; i++) {
            for (int j = 0; j < floorPaints[i].textures.Length; j++) {
                if (floorPaints[i].textures[j].name == texture.name) {
                    return floorPaints[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// After a leading count, each wall is written as position, inside texture name, outside
    /// texture name, inside color, outside color and rotation; Load reads in the same order.
    /// </summary>
    public void Save(GameDataWriter writer) {
        writer.Write(paitedWalls.Count);
        foreach (var item in paitedWalls) {
            writer.Write(item.Key);
            writer.Write(item.Value.insidePaint.name);
            writer.Write(item.Value.outsidePaint.name);
            writer.Write(item.Value.insideColor);
            writer.Write(item.Value.outsideColor);
            writer.Write(item.Value.wallRotation);
        }
    }

    public void Load(GameDataReader reader) {
        int count = reader.ReadInt();
        for (int i = 0; i < count; i++) {
            Vector3 key = reader.ReadVector3();
             Texture inside = GetTextureFromName(reader.ReadString());
            Texture outside = GetTextureFromName(reader.ReadString());
        
     Color inColor = reader.ReadColor();
            Color outColor = reader.ReadColor();
            Quaternion rotation = reader.ReadQuaternion();
            // Dictionary.Add throws on a position already in the table, so Load expects no
            // existing entry for any saved position; colors go in this class's argument order,
            // outside before inside.
            paitedWalls.Add(key, new Wall(inside, outside, outColor, inColor, rotation));
        }
    }
}
