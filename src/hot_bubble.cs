/*
 * Fires the Animator trigger bubble repeatedly, waiting a random min_time to max_time seconds
 * between triggers.
 */
using UnityEngine;

public class hot_bubble : MonoBehaviour
{

    public Animator ani;

    float _next_bubble_time;

    float _time_space;

    public float min_time = 5;
    public float max_time = 8;

    void Start()
    {

        _time_space = Random.Range(min_time, max_time);
        // _next_bubble_time starts at 0, so the first trigger falls due at a Time.time between
        // min_time and max_time.
        _next_bubble_time += _time_space;
    }

    void Update()
    {

        if (Time.time >= _next_bubble_time)
        {

            ani.SetTrigger("bubble");

            _time_space = Random.Range(min_time, max_time);
            _next_bubble_time += _time_space;
        }
    }

}
