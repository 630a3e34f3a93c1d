using UnityEngine;

public class MapGenerator : MonoBehaviour
{

    // map texture to draw from pixel-wise (remember b/w are collidable walls)
    public Texture2D mapImage;

    private Color blackPixel = Color.black;
    private Color whitePixel = Color.white;

    public GameObject cube;
    
    private void Start()
    {
        // walls are built from a primitive cube
        cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.transform.position = Vector3.zero;

        // scan through entire .png 2d texture inputted
        for (int i = 0; i < mapImage.width; i++) {
            for (int j = 0; j < mapImage.height; j++) {
                // Only pixels exactly equal to Color.black become walls. Each one is a 1-unit cube
                // at (x, 0, y). GetPixel needs mapImage imported as readable.
                if (mapImage.GetPixel(i, j).Equals(blackPixel)) {
                    DrawFromPixel(i, j);
                }
            }
        }
    }

    // draw actual wall pieces
    private void DrawFromPixel(int x, int y) {
        GameObject tmp = Instantiate(cube, new Vector3(x, 0, y), Quaternion.identity);
        tmp.transform.SetParent(this.transform);
    }
}
