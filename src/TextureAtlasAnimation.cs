/*
 * Plays a flipbook from a square texture atlas by moving the material's texture offset and scale.
 * PlayOnce, Loop and Stop switch modes; Update advances at most one frame per timePerFrame in
 * ping-pong, single-run or loop order, and hides the renderer while stopped.
 */
using UnityEngine;

public class TextureAtlasAnimation : MonoBehaviour {
    public bool playAtStart = true;
    public int numFrames;
    public float timePerFrame;
    public int currentFrame;
    public bool pingpong;

    float cycleAt = -1;
    bool stopped;
    int direction = 1;
    int offset;

    int size;
    
    void Start ()
    {
        size = Mathf.CeilToInt(Mathf.Sqrt(numFrames));

        if (!playAtStart) {
            stopped = true;
        }
	}

    public bool playOnce;

    public void PlayOnce() { PlayOnce(false); }
    /// <summary>
    /// A nonzero offset is kept, otherwise a random one is drawn; the run restarts only if
    /// currently stopped.
    /// </summary>
    public void PlayOnce(bool randomOffset) {
        if (randomOffset) {
            if (offset == 0)
                offset = Random.Range(0, numFrames); 
        }
        else
            offset = 0;

        if (stopped) {
            currentFrame = 0;
            playOnce = true;
            stopped = false;
        }
    }

    public void Loop()
    {
        currentFrame = 0;
        playOnce = false;
        stopped = false;
    }

    public void Stop()
    {
        stopped = true;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (stopped) {
            renderer.enabled = false;
            return;
        }
        else
            renderer.enabled = true;

        if(Time.time > cycleAt) {
            if (cycleAt != -1) {
                currentFrame += direction;

                if (pingpong) {
                    // Ping-pong turns at the ends: with 4 frames the order is 0,1,2,3,2,1,0,1.
                    if (currentFrame >= numFrames) {
                        direction = -1;
                        currentFrame = numFrames - 2;
                    }
                    else if (currentFrame < 0) {
                        direction = 1;
                        currentFrame = 1;
                    }
                }
                else if (playOnce) {
                    // The run stops once currentFrame plus offset reaches numFrames, so offset 2
                    // with 6 frames shows atlas frames 2 to 5.
                    if (currentFrame + offset >= numFrames) {
                        stopped = true;
                        return;
                    }
                }
                else {
                    currentFrame %= numFrames;
                }
            }

            cycleAt = Time.time + timePerFrame;

            // Frames run left to right, top to bottom: with size 3, frame 4 is column 1, row 1,
            // giving x 0.333 and y 1 - 0.333 - 0.333 = 0.333.
            var frame = (currentFrame + offset) % numFrames;
            var texOffsetX = (float)frame / size - frame / size;
            var texOffsetY = 1.0f - (float)(frame / size) / size - 1.0f / size;

            renderer.material.mainTextureOffset = new Vector2(texOffsetX, texOffsetY);
            renderer.material.mainTextureScale = new Vector2(1.0f / size, 1.0f / size);
        }
	}
}
