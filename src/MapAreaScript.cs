/*
 * Drives one map area tied to a book of missions. Start lights the area and its path when any
 * mission in the book is at or below the lastMission value, shows the flare when the book holds
 * the current mission, and plays a particle on the mission equal to lastMission. Selecting an
 * available area passes its book and background to the MapDetail. LateUpdate deletes the
 * enableMapTrail and toSwordSphereFromMission flags, so they only act in Start and the first
 * Update: enableMapTrail animates the path mover, and toSwordSphereFromMission auto-selects the
 * area holding the current mission.
 */
using UnityEngine;

public class MapAreaScript : MonoBehaviour {

    public MapDetail levelDetail;
    public BookDescriptor associatedBook;

    public Renderer areaLight;
    public Renderer path;
    public LensFlare fl;
    public ParticleSystem currentMissionParticle;

    public PathMover pathMover;

    public Texture2D bookBackground;

    public Color onColor;
    public Color offColor;

    private bool isAvailable;

    private bool moveOnPath;

    private bool currentMissionInBook;

    void Start()
    {
        if (areaLight)
        {
            // Missions with an index up to this value make the area available.
            int totalDone = JCloudData.GetIntMax("lastMission", 1);
            areaLight.material.SetColor("_TintColor", offColor);
            fl.gameObject.SetActiveRecursively(false);

            if (path)
            {
                path.enabled = false;
            }

            // Scans every mission of every part, so the area stays dark with its flare hidden
            // unless some mission matches.
            for (int i = 0; i < associatedBook.parts.Length; i++)
            {
                PartDescriptor part = associatedBook.parts[i];
                for (int j = 0; j < part.missions.Length; j++)
                {
                    MissionDescriptor mission = part.missions[j];
                    if (mission.missionIndex <= totalDone)
                    {
                        areaLight.material.SetColor("_TintColor", onColor);
                        isAvailable = true;
                        if (path)
                        {
                            path.enabled = true;
                        }
                    }

                    if (mission.missionIndex == PlayerPrefs.GetInt("currentMission"))
                    {
                        currentMissionInBook = true;
                        fl.gameObject.SetActiveRecursively(true);
                        if (PlayerPrefs.HasKey("enableMapTrail"))
                        {
                            moveOnPath = true;
                        }
                    }

                    if (mission.missionIndex == totalDone)
                    {
                        currentMissionParticle.Play();
                    }
                }
            }
        }
    }

    void LateUpdate()
    {
        PlayerPrefs.DeleteKey("toSwordSphereFromMission");
        if (PlayerPrefs.HasKey("enableMapTrail"))
        {
            PlayerPrefs.DeleteKey("enableMapTrail");
        }
    }

    void Update()
    {
        // The first area holding the current mission deletes the flag before selecting, so no
        // other area selects itself too.
        if (PlayerPrefs.HasKey("toSwordSphereFromMission") && currentMissionInBook)
        {
            PlayerPrefs.DeleteKey("toSwordSphereFromMission");
            OnSelect();
        }
        if (pathMover)
        {
            // Advances the mover by 40 * deltaTime per frame until its position reaches 1; without
            // the trail flag it is pinned at 1.
            if (moveOnPath && pathMover.GetPosition() < 1)
            {
                pathMover.MoveBy(40 * Time.deltaTime);
            }
            else
            {
                pathMover.SetPosition(1);
            }
        }
    }

    public void OnSelect()
    {
        // Areas with no reached mission ignore selection.
        if (isAvailable)
        {
            levelDetail.tempBookTextureDeleteLater = bookBackground;
            levelDetail.SetBook(associatedBook);
            levelDetail.Select();
        }
    }
}
