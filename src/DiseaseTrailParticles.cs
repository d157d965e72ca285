using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System;

/*
 * Note
 * 
 * Working with Unity Render Textures is really tricky - Unity refuses to save the contents to the textures.
 * The way to get around it is to hope that nothing bad happens when the application is closed or leaves
 * focus (desktop build or if iOS app prompts for push permission then all data is erased.
 */
public class DiseaseTrailParticles : MonoBehaviour {
    public static DiseaseTrailParticles instance;

    /// <summary>
    /// Keyed by route ID; holds plane trails for other players' diseases only.
    /// </summary>
    public IDictionary<int, MPVehicleDiseaseTrail> airDiseaseTrails = new Dictionary<int, MPVehicleDiseaseTrail>();

    /// <summary>
    /// Keys are route IDs (see SetDiseaseTransferRoute); the value is never read, only presence.
    /// </summary>
    public IDictionary<int, bool> routeDiseaseIndicators = new Dictionary<int, bool>();

    // How many textures to use in the overlay.
    // Corresponds to an index equal to the disease ID of the player
    // so that overlay 0's color will be the same as disease 0, etc.
    //
    public Texture2D clearTexture;
    private GameObject[] overlays;
    private RenderTexture[] renderTextures;

    // The overlay object to use. This should be a copy of the GenericOverlay prefab
    // but with a different material so that the ground texture remains unaffected.
    //
    public GameObject squareOverlayPrefab;

    RenderTexture fadeTexture;
    Texture2D[] loadBuffers;
    Texture2D[] buffers;
    /// <summary>
    /// True while the overlay shows the CPU copy in buffers instead of the render texture.
    /// </summary>
    bool[] bufferedRTs;

    // We assume that the infection texture is square and so there will
    // only be a single texture size to indicate width and height of the RenderTextures.
    // We also assume that the world plane is square; if not, will need to
    // split textureSize into x and y dimensions as well as worldSize.
    //
    public int textureSize = 2048;

    // Width of the world plane upon which to lay the infection texture.
    //
    public float worldSize = 50;

    // Factor between size of texture and worldspace measurements.
    //
    private float textureScale = 1;

    // The size of the internal particle texture, relative to
    // the size of the external updating texture and the world size.
    // i.e. how large should the texture be within the world.
    //
    private int particleWidth;
    private float particleScale;

    // Particle is a white circle with fully alpha. Visible part is a function
    // of alpha.
    //
    public Texture2D particleTexture;

    // A fading dot will move towards this color, useful for white animations.
    //
    public Material fadeMaterial;

    // Range of sizes for each "brush stroke"
    public float minSize = 0.1f;
    public float maxSize = 0.25f;

    // The plane vehicle disease trail
    public MPVehicleDiseaseTrail airDiseaseTrailPrefab;

    void Awake() {
        instance = this;

        // the default Material is shared among every scene, so we want our own copy of it to work with
        // hence the new instance below.
        fadeMaterial = new Material(fadeMaterial);
    }

    void Start() {

    }

    /// <summary>
    /// Hides an overlay while its render texture is lost, and shows it once it is recreated.
    /// </summary>
    void Update() {
        // for some unknown reason, when minimizing the app on an iOS device,
        // the render textures become invalid. They are inaccessible by the cpu,
        // so the overlay is hidden until they are valid again.
        //
        if(overlays != null) {
            for(int i = 0; i < overlays.Length; i++) {
                if(overlays[i] != null) {
                    if(renderTextures != null && renderTextures.Length > i && renderTextures[i] != null && renderTextures[i].IsCreated()) {
                        if(!overlays[i].activeSelf) {
                            Debug.LogWarning("OVERLAY " + i + " VALID AGAIN - enabling");
                            overlays[i].SetActive(true);
                        }
                    }
                    else {
                        if(overlays[i].activeSelf) {
                            Debug.LogWarning("OVERLAY " + i + " INVALID - disabling");
                            overlays[i].SetActive(false);
                        }
                    }
                }
            }
        }
    }
    private int lastFadeTurn;
    void LateUpdate() {
        if(CGameManager.game != null && CGameManager.game.ActualSpeed > 0) {
            if(CGameManager.IsCureGame) {
                // Fades once per 11 disease turns and only while unpaused, e.g. turn 0 fades again
                // at turn 11.
                if(renderTextures != null && World.instance.DiseaseTurn > lastFadeTurn + 10) {
                    lastFadeTurn = World.instance.DiseaseTurn;
                    for(int i = 0; i < renderTextures.Length; i++) {
                        if(renderTextures[i] != null && renderTextures[i].IsCreated()) {
                            FadeOutOverlay(renderTextures[i], 0.05f);
                        }
                    }
                }
            }
        }
    }

    public void SetDiseaseTransferRoute(int diseaseID, Country source, Country destination, Vehicle.EVehicleType type) {
        // Routes to a country the local player can't see are neither recorded nor drawn.
        if(!CGameManager.game.CanSeeDots(destination)) {
            return;
        }

        bool found = false;

        int routeID;
        // Forward
        routeID = diseaseID * 100 * 100 * 2 + source.countryNumber * 100 * 2 + destination.countryNumber * 2 + (type == Vehicle.EVehicleType.Airplane ? 1 : 0);
        if(airDiseaseTrails.ContainsKey(routeID)) {
            found = true;
        }
        routeDiseaseIndicators[routeID] = true;
        // Backward
        routeID = diseaseID * 100 * 100 * 2 + destination.countryNumber * 100 * 2 + source.countryNumber * 2 + (type == Vehicle.EVehicleType.Airplane ? 1 : 0);
        routeDiseaseIndicators[routeID] = true;
        if(airDiseaseTrails.ContainsKey(routeID)) {
            found = true;
        }

        if(found == false) {
            if(type == Vehicle.EVehicleType.Airplane) {
                // Only planes carrying another multiplayer disease get a trail object, stored
                // under the backward ID.
                if(CGameManager.IsMultiplayerGame && diseaseID != CGameManager.localPlayerInfo.disease.id) {
                    airDiseaseTrails[routeID] = Instantiate(airDiseaseTrailPrefab);
                    airDiseaseTrails[routeID].name = source.id + "-" + destination.id + "-plane";
                    airDiseaseTrails[routeID].SetupStraightLine(source, destination, type);
                    airDiseaseTrails[routeID].transform.parent = transform;
                }
            }
        }
    }

    public bool HasDiseaseOnRoute(int diseaseID, Country source, Country destination, Vehicle.EVehicleType type) {
        if(destination == null || source == null) {
            return false;
        }
        int hasRoute = diseaseID * 100 * 100 * 2 + source.countryNumber * 100 * 2 + destination.countryNumber * 2 + (type == Vehicle.EVehicleType.Airplane ? 1 : 0);
        return routeDiseaseIndicators.ContainsKey(hasRoute);
    }

    /// <summary>
    /// Releases render textures but keeps fadeTexture and does not reset the indicators' trails in
    /// airDiseaseTrails.
    /// </summary>
    public void Cleanup() {
        if(overlays != null) {
            for(int i = 0; i < overlays.Length; i++) {
                Destroy(overlays[i]);
            }
            overlays = null;
        }

        if(renderTextures != null) {
            for(int i = 0; i < renderTextures.Length; i++) {
                if(renderTextures[i]) {
                    renderTextures[i].Release();
                }
            }
            renderTextures = null;
        }

        if(buffers != null) {
            for(int i = 0; i < buffers.Length; i++) {
                if(buffers[i] != null) {
                    Destroy(buffers[i]);
                }
            }
            buffers = null;
        }

        routeDiseaseIndicators.Clear();
    }

    public void Initialise() {
        Debug.Log("TRAIL PARTICLES INITIALISE");

        int numPlayers = CGameManager.game.NumberOfPlayers;

        // One render texture per disease ID; overlays can't be added later, so multiplayer always
        // reserves two.
        if(CGameManager.IsMultiplayerGame && numPlayers < 2) {
            // force extra render texture for multiplayer game in case you die before seeing the enemies
            // other infect. If anyone knew how to dynamically add render textures without down the line
            // without everything in OpenGL/Unity freaking out then that would be a far better solution.
            //
            numPlayers = 2;
        }


        // Do this again in case the world got switched in between initialising?
        Cleanup();

        // Create the overlays with corresponding render textures
        overlays = new GameObject[numPlayers];
        renderTextures = new RenderTexture[overlays.Length];

        // Texels per world unit, e.g. 2048 / 50 = 40.96.
        textureScale = textureSize / worldSize;

        for(int i = 0; i < overlays.Length; i++) {

            // create the overlay if one doesn't exist - this function initialises better when
            // being recreated after a remove
            //
            if(overlays[i] == null) {
                // Slight negative z keeps the overlay above the ground plane.
                Vector3 pos = new Vector3(0, 0, -0.01f);
                overlays[i] = Instantiate(squareOverlayPrefab, pos, Quaternion.identity) as GameObject;
                overlays[i].name = "Disease Trail Overlay " + i;
                overlays[i].transform.localScale = worldSize * Vector3.one;
            }

            RenderTexture targetRT = renderTextures[i];
            if(targetRT == null || !targetRT.IsCreated()) {
                RenderTexture rt = new RenderTexture(textureSize, textureSize, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
                renderTextures[i] = targetRT = rt;
                rt.Create();
            }
            overlays[i].GetComponent<Renderer>().material.mainTexture = targetRT;

            // Restores a save loaded before initialisation; loadBuffers is then dropped so a later
            // Initialise starts clear.
            if(loadBuffers != null && loadBuffers.Length != 0 && loadBuffers[i] != null) {
                Graphics.Blit(loadBuffers[i], targetRT);
                Destroy(loadBuffers[i]);
            }
            else {
                Graphics.Blit(clearTexture, targetRT);
            }
        }

        loadBuffers = null;

        // Set particles to the right size
        particleWidth = particleTexture.width;
        // Particle texture size in world units, e.g. a 64-pixel particle at 40.96 gives about
        // 1.56.
        particleScale = particleWidth / textureScale;
    }

    /// <summary>
    /// Experimental fade function for pretty patterns
    /// </summary>
    /// <param name="rt">RT.</param>
    public void FadeOutOverlay(RenderTexture rt, float delta) {
        if(rt == null || !rt.IsCreated()) {
            return;
        }

        if(fadeTexture == null || !fadeTexture.IsCreated()) {
            fadeTexture = new RenderTexture(textureSize, textureSize, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.sRGB);
            fadeTexture.Create();
        }

        // The copy is needed because rt can't be both source and target of one Blit.
        Graphics.Blit(rt, fadeTexture);
        Graphics.Blit(clearTexture, rt);

        fadeMaterial.color = new Color(1, 1, 1, 1 - delta);
        Graphics.Blit(fadeTexture, rt, fadeMaterial);
    }

    public void UpdateVisibility() {
        for(int i = 0; i < CGameManager.game.NumberOfPlayers; i++) {
            if(overlays[i] != null) {
                bool active = true;
                // Every overlay renderer is enabled whatever the branch.
                if(i == CGameManager.localPlayerInfo.disease.id) {
                    active = true;
                }

                overlays[i].GetComponent<Renderer>().enabled = active;
            }
        }
    }

    public void AddParticle(Vector3 pos, Color c, int diseaseID, Vehicle.EVehicleType type) {
        CreateParticle(pos, c, diseaseID, type);
    }

    /// <summary>
    /// Create a new textured particle at the given world position and color
    /// </summary>
    /// <param name="pos">World-space position</param>
    /// <param name="c">Color of point (the alpha transparency doesn't seem to matter so it is set to 1)</param>
    void CreateParticle(Vector3 pos, Color col, int diseaseID, Vehicle.EVehicleType type) {
        // Unity sets alphas to 0 all the time, so make multiply by 0
        // to avoid artifacts on the texture

        col.a = 1;

        // Disease number is an identifier to let us know which overlay and
        // render texture to use.

        GameObject overlay = overlays[diseaseID];
        // find the world position relative to the overlay position
        Vector3 vofs = pos - overlay.transform.position;

        // scale by the transform scale
        vofs *= textureScale;

        // convert to texture coordinates (0 at bottom left, texturesize at top right)
        vofs.x += textureSize / 2;
        vofs.y += textureSize / 2;


        float size = Mathf.Lerp(minSize, maxSize, UnityEngine.Random.value);
        if(CGameManager.IsCureGame && type == Vehicle.EVehicleType.Airplane) {
            size /= 2;
        }

        // Work out what texture scale to use if the particle is going to be smaller than the particle
        // texture size given the sizes calculated above.

        int texScale = Mathf.Max(1, Mathf.FloorToInt((float)particleScale / size));

        int particleSize = (int)particleWidth / texScale;

        // sanity check just in case something goes wrong
        if(particleSize > textureSize / 2) {
            particleSize = textureSize / 2;
        }

        int xPos = Mathf.FloorToInt(vofs.x) - particleSize / 2;
        int yPos = Mathf.FloorToInt(vofs.y) - particleSize / 2;

        // Had to use a matrix trick to move the texture around the screen and get
        // it to draw - otherwise it insisted on mirroring it the right way up
        // when x,y,w,h were in GL coords.

        // invert from texture coords to GL coords to write to the texture
        yPos = textureSize - yPos - particleSize;

        // Clamps so the stamp stays inside the texture; off-map points pile up on the edge.
        if(xPos < 0) { xPos = 0; }
        if(xPos >= textureSize - particleSize - 1) { xPos = textureSize - particleSize - 1; }
        if(yPos < 0) { yPos = 0; }
        if(yPos >= textureSize - particleSize - 1) { yPos = textureSize - particleSize - 1; }

        RenderTexture rt = renderTextures[diseaseID];

        RenderTexture.active = rt;
        GL.PushMatrix();
        GL.LoadPixelMatrix(0, textureSize, textureSize, 0);

        // Half alpha makes overlapping stamps build up gradually.
        col.a *= 0.5f;
        Graphics.DrawTexture(new Rect(xPos, yPos, particleSize, particleSize), particleTexture, new Rect(0, 0, 1, 1), 0, 0, 0, 0, col);
        GL.PopMatrix();
        // Clears the active target so later rendering doesn't draw into the trail.
        RenderTexture.active = null;
    }

    Texture2D infectionTex;
    /// <summary>
    /// One PNG per render texture, indexed by disease ID; the textures must currently be valid to
    /// read.
    /// </summary>
    public byte[][] SerializeInfectionTexture() {
        infectionTex = new Texture2D(textureSize, textureSize, TextureFormat.ARGB32, false, false);

        byte[][] data = new byte[renderTextures.Length][];
        for(int i = 0; i < renderTextures.Length; i++) {
            RenderTexture rt = renderTextures[i];
            RenderTexture.active = rt;
            infectionTex.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            infectionTex.Apply();
            RenderTexture.active = null;
            data[i] = infectionTex.EncodeToPNG();
        }

        Destroy(infectionTex);
        infectionTex = null;

        return data;
    }
    public void UnserializeInfectionTexture(byte[][] textures) {
        // Too few render textures means the data is kept for Initialise; entries for existing
        // indices still blit directly.
        if(renderTextures == null || renderTextures.Length < textures.Length) {
            // Don't load textures which don't exist, load them later
            loadBuffers = new Texture2D[textures.Length];
        }

        infectionTex = new Texture2D(1, 1);
        for(int i = 0; i < textures.Length; i++) {
            if(textures[i] != null) {
                infectionTex.LoadImage(textures[i]);

                // If renderTextures aren't built yet, then store loaded textures for loading afterwards
                if(renderTextures == null || renderTextures.Length <= i) {
                    // Each stored entry gets its own Texture2D, kept until Initialise uses it.
                    loadBuffers[i] = new Texture2D(1, 1);
                    loadBuffers[i].LoadImage(textures[i]);
                }
                else {
                    Graphics.Blit(infectionTex, renderTextures[i]);
                }
            }
        }

        Destroy(infectionTex);
        infectionTex = null;
    }

    /// <summary>
    /// Losing focus copies the trails to CPU textures; regaining it restores them a frame later.
    /// </summary>
    public void OnApplicationFocus(bool showing) {
        if(Application.isPlaying) {
            if(!showing) {
                BufferRenderTextures();
            }
            else {
                ReloadRenderTextures();
            }
        }
    }

    public void BufferRenderTextures(bool force = false) {
        if(renderTextures == null || renderTextures.Length <= 0) {
            return;
        }

        // Cancels a pending reload so it can't unbuffer the copies being made now.
        reloading = false;
        StopCoroutine("DoReloadRenderTextures");

        if(buffers == null || buffers.Length != renderTextures.Length) {
            buffers = new Texture2D[renderTextures.Length];
        }
        if(bufferedRTs == null || bufferedRTs.Length != renderTextures.Length) {
            bufferedRTs = new bool[renderTextures.Length];
        }

        RenderTexture cachedTexture = RenderTexture.active;
        for(int i = 0; i < renderTextures.Length; i++) {
            RenderTexture rt = renderTextures[i];
            if(rt.IsCreated() == false) {
                continue;
            }

            // force copies every texture without changing what the overlay shows.
            if(force || !bufferedRTs[i]) {
                // RenderTexture->Texture2D must be done at the end of OnRenderImage()
                // or equiv. or anywhere that there's a frame buffer active
                RenderTexture.active = rt;
                tempBuffer = new Texture2D(rt.width, rt.height, TextureFormat.ARGB32, false, false);
                tempBuffer.anisoLevel = 0;
                tempBuffer.filterMode = FilterMode.Point;
                tempBuffer.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0, false);
                tempBuffer.Apply();

                if(!force) {
                    // Check that a texture was actually created (note that new textures at 1x1 won't count)
                    Color firstPixel = tempBuffer.GetPixel(0, 0);
                    // A uniform grey first pixel with alpha is taken as an empty texture and not
                    // buffered; the corner is the only pixel tested.
                    bool mixedChannels = (firstPixel.r != firstPixel.g) || (firstPixel.r != firstPixel.b) || (firstPixel.r != firstPixel.a);

                    // Allow monochrome textures as a method of indicating blank spaces w/o user data.
                    if(!mixedChannels && firstPixel.a > 0) {
                        RenderTexture.active = null;
                        Destroy(tempBuffer);
                        tempBuffer = null;
                        continue;
                    }
                }

                if(buffers[i] != null) {
                    Destroy(buffers[i]);
                }

                buffers[i] = tempBuffer;

                RenderTexture.active = null;

                if(!force) {
                    // Shows the CPU copy while the render texture may be lost.
                    overlays[i].GetComponent<Renderer>().material.mainTexture = buffers[i];
                    bufferedRTs[i] = true;
                }
            }
        }

        if(cachedTexture != null && cachedTexture.IsCreated()) {
            RenderTexture.active = cachedTexture;
        }
    }

    Texture2D tempBuffer;

    public void ReloadRenderTextures() {
        reloading = true;
        StartCoroutine("DoReloadRenderTextures");
    }

    bool reloading;
    IEnumerator DoReloadRenderTextures() {
        // Waits for the end of the frame so a render target is active before recreating.
        yield return new WaitForEndOfFrame();

        if(reloading) {
            if(renderTextures != null && renderTextures.Length > 0) {
                for(int i = 0; i < renderTextures.Length; i++) {
                    if(renderTextures[i].IsCreated() == false) {
                        renderTextures[i].Create();
                        // Refills a lost texture from its buffer, or clears it when none was kept.
                        if(buffers != null && buffers.Length > i && buffers[i] != null) {
                            Graphics.Blit(buffers[i], renderTextures[i]);
                        }
                        else {
                            Graphics.Blit(clearTexture, renderTextures[i]);
                        }
                    }
                    overlays[i].GetComponent<Renderer>().material.mainTexture = renderTextures[i];
                }

                // The buffered flags stay set for a second, so a focus loss in that window doesn't
                // recopy.
                yield return new WaitForSeconds(1.0f);

                // Unbuffering all render textures to cut down on unnecessary draw calls
                if(renderTextures != null && reloading && bufferedRTs != null) {
                    for(int i = 0; i < renderTextures.Length; i++) {
                        bufferedRTs[i] = false;
                    }
                }
            }
        }
    }
}
