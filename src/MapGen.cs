/*
 * Scatters asteroids around this object. It repeatedly rotates itself at random and places one
 * along its forward axis at a random signed distance up to mapRadius, thinning the area near the
 * center.
 */
using UnityEngine;

/// <summary>
/// Used to spawn asteroids around the Ralmevik figure.
/// Asteroid amount is dependent on map size and asteroid density.
/// </summary>
public class MapGen : MonoBehaviour
{
    public GameObject asteroidPrefab;
    public float mapRadius;
    public float asteroidDensity;

    [SerializeField] float totalAsteroids;
    Vector3 spawnPosition;
    
    // Use this for initialization
    void Start()
    {
        // For example, mapRadius 500 and density 2 give 40 attempts; a fractional total adds one
        // more attempt, since the loop compares an int with a float.
        totalAsteroids = (mapRadius * 4 / 100) * asteroidDensity;

        for (int i = 0; i < totalAsteroids; i++)
        {
            transform.Rotate(new Vector3 (Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)));
            float posOffset = Random.Range(-mapRadius, mapRadius);
            spawnPosition = transform.position + (transform.forward * posOffset);

            // Offsets within mapRadius/9 of the center are scaled by 3 and shifted by
            // mapRadius/18, then kept only a quarter of the time; with mapRadius 900, an offset of
            // 50 becomes 200.
            if ((posOffset < (mapRadius / 9)) && (posOffset > -(mapRadius / 9)))
            {
                posOffset = posOffset * 3 + (mapRadius/18);
                spawnPosition = transform.position + (transform.forward * posOffset);

                if (Random.Range(0f,1f)>0.75f)
                {
                    Instantiate(asteroidPrefab, spawnPosition, transform.rotation);
                }
            }
            else
            {
                Instantiate(asteroidPrefab, spawnPosition, transform.rotation);
            }
            
        }
    }
    
}
