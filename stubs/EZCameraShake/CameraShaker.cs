// Stand-in for EZ Camera Shake (EZCameraShake.CameraShaker), a small working replacement: ShakeOnce
// moves this object's local position by a random offset of the given magnitude, fading in and
// out over the given seconds, then puts it back where it rests.
using UnityEngine;

namespace EZCameraShake
{
    public class CameraShaker : MonoBehaviour
    {
        public static CameraShaker Instance;

        Vector3 _v3RestPosition;
        float _fMagnitude, _fFadeIn, _fFadeOut, _fStart = float.NegativeInfinity;

        void Awake()
        {
            Instance = this;
            _v3RestPosition = transform.localPosition;
        }

        public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
        {
            _fMagnitude = magnitude;
            _fFadeIn = fadeInTime;
            _fFadeOut = fadeOutTime;
            _fStart = Time.time;
        }

        void Update()
        {
            float t = Time.time - _fStart;
            if (t > _fFadeIn + _fFadeOut)
            {
                transform.localPosition = _v3RestPosition;
                return;
            }
            float strength = t < _fFadeIn ? t / _fFadeIn : 1f - (t - _fFadeIn) / _fFadeOut;
            Vector3 direction = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
            transform.localPosition = _v3RestPosition + direction / direction.magnitude * _fMagnitude * strength;
        }
    }
}
