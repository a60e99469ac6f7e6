/*
 * Gives smooth random values of roughly -1 to 1 by moving a random seed diagonally across Perlin
 * noise.
 */
using UnityEngine;



class Noise
{
    private Vector2 seed;
    private float speed;

    public Noise(float speed)
    {
        seed = new Vector2(Random.value, Random.value);
        this.speed = speed;
    }

    public float Update()
    {
        seed += Vector2.one * speed * Time.deltaTime;
        return Mathf.PerlinNoise(seed.x, seed.y) * 2f - 1f;
    }
}
