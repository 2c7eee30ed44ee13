/*
 * Unit-tests CocoMakeupPaintKit directly on small textures, with no scene: a round-brush stroke
 * and its erase, a mask, both pattern fill modes, and canvas layers. Texture builds a texture
 * pixel by pixel from a function, and Output reads back the texture the kit writes into the
 * material's _MainTex. WhiteKit makes a kit over a white canvas of a given square size. Paint
 * takes UV positions in 0..1, so each test converts them to pixels to work out which pixels should
 * change.
 */
using UnityEngine;
using Xunit;
using ZenmeNia;

public class PaintKitTests
{
    private const string Property = "_MainTex";

    /// <summary>
    /// Sets every pixel from colorAt(x, y), then Apply uploads the pixels so later reads and copies
    /// see them.
    /// </summary>
    private static Texture2D Texture(int width, int height, System.Func<int, int, Color> colorAt)
    {
        Texture2D tex = new Texture2D(width, height);
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
                tex.SetPixel(x, y, colorAt(x, y));
        tex.Apply();
        return tex;
    }

    private static Texture2D Solid(Color c)
    {
        return Texture(1, 1, (x, y) => c);
    }

    private static Texture2D Output(Material material)
    {
        return (Texture2D)material.GetTexture(Property);
    }

    /// <summary>
    /// Gives the kit a size by size canvas filled with white.
    /// </summary>
    private static CocoMakeupPaintKit WhiteKit(Material material, int size)
    {
        return new CocoMakeupPaintKit(material, Property, size, size, Color.white);
    }

    /// <summary>
    /// Projects p onto segment ab and clamps t to 0..1, so points past an end are measured to that
    /// endpoint. For example, with a = (8,16), b = (24,16) and p = (4.5,16.5), t clamps to 0 and
    /// the distance is |(-3.5, 0.5)| ≈ 3.54.
    /// </summary>
    private static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
    {
        float t = Mathf.Clamp01(Vector2.Dot(p - a, b - a) / (b - a).sqrMagnitude);
        return (p - (a + (b - a) * t)).magnitude;
    }

    [Fact]
    public void StrokeWithRoundBrushColoursOnlyPixelsUnderItAndEraseRestoresThem()
    {
        // Neighbouring pixels differ, so any pixel the stroke or the erase changes by mistake
        // shows up.
        Texture2D checker = Texture(32, 32, (x, y) => (x + y) % 2 == 0 ? Color.gray : Color.blue);
        Material material = new Material(Shader.Find("Standard"));
        material.SetTexture(Property, checker);
        // No size is given, so the kit paints over the material's existing checker texture.
        CocoMakeupPaintKit kit = new CocoMakeupPaintKit(material, Property);
        // A disc of radius 4 in an 8x8 texture, painted 8 pixels wide: a pixel is covered when its
        // centre is less than 4 pixels from a stamp centre.
        Texture2D disc = Texture(8, 8, (x, y) => new Vector2(x + 0.5f - 4f, y + 0.5f - 4f).magnitude < 4f ? Color.white : Color.clear);
        kit.CurrentBrush = new CocoMakeupBrush(disc, new Vector2(8, 8), Color.red);
        // If stamps fall at most 2 pixels apart, a pixel at distance d from the stroke lies within
        // sqrt(d² + 1) of some stamp centre, which is under 4 whenever d < 3.5.
        kit.CurrentBrush.PointMaxSpacing = new Vector2(2, 2);

        // UV 0.25 and 0.75 at height 0.5 map to pixels (8,16) and (24,16) on the 32 by 32 canvas,
        // the segment ends used below.
        kit.Paint(new Vector2(0.25f, 0.5f));
        kit.Paint(new Vector2(0.75f, 0.5f));
        kit.PaintEnd();

        Texture2D output = Output(material);
        Vector2 from = new Vector2(8, 16), to = new Vector2(24, 16);
        for (int y = 0; y < 32; y++)
        {
            for (int x = 0; x < 32; x++)
            {
                float d = DistanceToSegment(new Vector2(x + 0.5f, y + 0.5f), from, to);
                Color c = output.GetPixel(x, y);
                // Pixels under 3.5 from the segment must be red and pixels at 4 or more must be
                // untouched. The band in between may go either way, depending on where the stamps
                // land.
                if (d < 3.5f) Assert.Equal(Color.red, c);
                else if (d >= 4f) Assert.Equal(checker.GetPixel(x, y), c);
                else Assert.True(c == Color.red || c == checker.GetPixel(x, y));
            }
        }

        // Erasing along the same stroke must bring back the checker exactly, pixel for pixel.
        kit.IsEraseMode = true;
        kit.Paint(new Vector2(0.25f, 0.5f));
        kit.Paint(new Vector2(0.75f, 0.5f));
        kit.PaintEnd();
        Assert.Equal(checker.GetPixels(), Output(material).GetPixels());
    }

    [Fact]
    public void MaskKeepsPaintOutWhereItIsClear()
    {
        Material material = new Material(Shader.Find("Standard"));
        CocoMakeupPaintKit kit = WhiteKit(material, 8);
        // The 2 by 1 mask stretched over the 8 by 8 canvas is open on columns 0..3 and closed on
        // 4..7.
        kit.CurrentPaintMask = new CocoMakeupMask(Texture(2, 1, (x, y) => x == 0 ? Color.white : Color.clear));
        // A 16-pixel brush centred on the 8 by 8 canvas covers all of it, so only the mask limits
        // the paint.
        kit.CurrentBrush = new CocoMakeupBrush(Solid(Color.white), new Vector2(16, 16), Color.blue);

        kit.Paint(new Vector2(0.5f, 0.5f));

        Texture2D output = Output(material);
        for (int y = 0; y < 8; y++)
            for (int x = 0; x < 8; x++)
                Assert.Equal(x < 4 ? Color.blue : Color.white, output.GetPixel(x, y));
    }

    [Fact]
    public void PatternFillsFromItsTextureOverCanvasOrBrushArea()
    {
        Texture2D patternTex = Texture(4, 4, (x, y) => new Color(x / 4f, y / 4f, 0.5f, 1f));
        Material canvasMat = new Material(Shader.Find("Standard"));
        CocoMakeupPaintKit canvasKit = WhiteKit(canvasMat, 8);
        canvasKit.CurrentBrush = new CocoMakeupBrush(Solid(Color.white), new Vector2(4, 4), Color.red);
        canvasKit.CurrentPattern = new CocoMakeupPattern(patternTex, CocoMakeupPattern.FillMode.CanvasArea);
        Material brushMat = new Material(Shader.Find("Standard"));
        CocoMakeupPaintKit brushKit = WhiteKit(brushMat, 8);
        brushKit.CurrentBrush = new CocoMakeupBrush(Solid(Color.white), new Vector2(4, 4), Color.red);
        brushKit.CurrentPattern = new CocoMakeupPattern(patternTex, CocoMakeupPattern.FillMode.BrushArea);

        // Canvas area: the pattern spans the 8x8 canvas, the brush covers pixels 0..3.
        canvasKit.Paint(new Vector2(0.25f, 0.25f));
        // Brush area: the pattern spans the brush, which covers pixels 2..5.
        brushKit.Paint(new Vector2(0.5f, 0.5f));

        Texture2D canvasOut = Output(canvasMat), brushOut = Output(brushMat);
        for (int y = 0; y < 8; y++)
        {
            for (int x = 0; x < 8; x++)
            {
                // The 4 by 4 pattern is stretched over the 8 by 8 canvas, so pixel (x, y) takes
                // pattern pixel (x/2, y/2). For example, (3,1) takes (1,0).
                Color inCanvas = x < 4 && y < 4 ? patternTex.GetPixel(x / 2, y / 2) : Color.white;
                // The pattern starts at the brush's corner, pixel 2, so (5,3) takes pattern pixel
                // (3,1).
                Color inBrush = x >= 2 && x < 6 && y >= 2 && y < 6 ? patternTex.GetPixel(x - 2, y - 2) : Color.white;
                Assert.Equal(inCanvas, canvasOut.GetPixel(x, y));
                Assert.Equal(inBrush, brushOut.GetPixel(x, y));
            }
        }
    }

    [Fact]
    public void LayersAreKeptApartAndResetCurrentLayerClearsOnlyIt()
    {
        Material material = new Material(Shader.Find("Standard"));
        CocoMakeupPaintKit kit = WhiteKit(material, 8);
        // Layer 2 (blue, columns 3..6) is painted first but still lies over layer 1 (red, 1..4).
        kit.SetCurrentCanvasLayer(2);
        kit.CurrentBrush = new CocoMakeupBrush(Solid(Color.white), new Vector2(4, 8), Color.blue);
        // UV 0.625 on 8 pixels centres the 4-wide brush at 5, covering columns 3..6. Later, 0.375
        // centres it at 3, covering 1..4.
        kit.Paint(new Vector2(0.625f, 0.5f));
        kit.PaintEnd();
        kit.SetCurrentCanvasLayer(1);
        kit.CurrentBrush = new CocoMakeupBrush(Solid(Color.white), new Vector2(4, 8), Color.red);
        kit.Paint(new Vector2(0.375f, 0.5f));
        kit.PaintEnd();

        Color[] row = { Color.white, Color.red, Color.red, Color.blue, Color.blue, Color.blue, Color.blue, Color.white };
        for (int x = 0; x < 8; x++) Assert.Equal(row[x], Output(material).GetPixel(x, 4));

        kit.SetCurrentCanvasLayer(2);
        // Resetting layer 2 takes the blue off, and the red of layer 1 shows through on columns
        // 1..4.
        kit.ResetCurrentLayer();
        row = new[] { Color.white, Color.red, Color.red, Color.red, Color.red, Color.white, Color.white, Color.white };
        for (int x = 0; x < 8; x++) Assert.Equal(row[x], Output(material).GetPixel(x, 4));
    }
}
