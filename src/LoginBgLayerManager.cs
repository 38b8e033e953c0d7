/*
 * Singleton that turns gyroscope angle changes into a shared horizontal value x, clamped to [-1,
 * 1], which background layers read. The debug flag and the two acceleration sliders let layers be
 * driven from the inspector instead.
 */
using UnityEngine;
using System;

public class LoginBgLayerManager : MonoBehaviour {
    public bool debug;

    [Range(-1, 1)]
    public float accelerationX;
    [Range(-1, 1)]
    public float accelerationY;

    /// <summary>
    /// Accumulated value exposed through x.
    /// </summary>
    private float _x;
    private float _rotateSpeed = 2.5f;
    /// <summary>
    /// Last sampled gyro angle. Awake seeds it from the attitude's x euler angle; each Update then
    /// sets it from the y euler angle.
    /// </summary>
    private float _xAngle;

    private static LoginBgLayerManager _instance;

    public static LoginBgLayerManager instance {
        get {
            return _instance;
        }
    }

    private void Awake() {
        Input.gyro.enabled = true;
        _instance = this;

        _xAngle = Input.gyro.attitude.eulerAngles.x;
    }

    private void Update() {
        float x = Input.gyro.attitude.eulerAngles.y;

        // Changes of 5 degrees or more, such as a wrap from 359 to 0, are ignored. A change only
        // counts while y rotation dominates. Example: a 2 degree change at speed 2.5 with
        // deltaTime 0.02 adds 0.1.
        if(Mathf.Abs( x - _xAngle) < 5 && YRotationRateIsMax()) {
            _x += (x - _xAngle) * _rotateSpeed * Time.deltaTime;
        }
           
        _xAngle = x;

        _x = _x < -1f ? -1f : _x;
        _x = _x > 1f ? 1f : _x;
    }

    /// <summary>
    /// True when the unbiased y rotation rate is at least as large in magnitude as both x and z;
    /// ties count as true.
    /// </summary>
    private bool YRotationRateIsMax() {
        Vector3 rotRateUb = Input.gyro.rotationRateUnbiased;
        float xRate = Mathf.Abs(rotRateUb.x);
        float yRate = Mathf.Abs(rotRateUb.y);
        float zRate = Mathf.Abs(rotRateUb.z);

        return (yRate >= xRate) && (yRate >= zRate);
    }


    public float x {
        get {
            return _x;
        }
    }
}
