// Stand-in for Unity: camera, animator, sound, sprites, textures and resources, keeping the values the scripts give them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Camera : Component
    {
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object
    {
    }

    // the speaker: each clip played is a printed line
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            // Unity plays the clip through its audio system; this stub only prints the name and
            // volume, and it ignores pitch.
            Console.WriteLine($"(sound) {clip.name} at volume {volume:0.###}");
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class Resources
    {
        // one asset per file in Resources/path, named by the file name
        public static T[] LoadAll<T>(string path) where T : Object, new() =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path)).Order()
                .Select(file => new T { name = Path.GetFileNameWithoutExtension(file) }).ToArray();
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Texture2D : Object
    {
        public int width, height;
        byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = image.Data;
            return true;
        }

        // y = 0 is the bottom row, as in Unity
        public Color GetPixel(int x, int y)
        {
            // Unity clamps or repeats out-of-range coordinates by the texture's wrap mode; this
            // stub indexes the pixel array with no check.
            int i = ((height - 1 - y) * width + x) * 4;
            return new Color(pixels[i] / 255f, pixels[i + 1] / 255f, pixels[i + 2] / 255f, pixels[i + 3] / 255f);
        }
    }
}
