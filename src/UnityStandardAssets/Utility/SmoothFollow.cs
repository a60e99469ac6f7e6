using System;
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    /// <summary>
    /// Chase camera that stays distance behind and height above target. It eases yaw and height and
    /// places x-z exactly each frame. It runs in LateUpdate so it reads the target's position for
    /// this frame.
    /// </summary>
    public class SmoothFollow : MonoBehaviour
    {
        // The target we are following
        public Transform target;
        /// <summary>
        /// Damping values are lerp rates per second, and Lerp clamps t to 1. For example, 3 at 60
        /// fps closes 5% of the gap per frame, and 0 never moves.
        /// </summary>
        [SerializeField]private float rotationDamping;
        [SerializeField]private float heightDamping;


        [SerializeField]private float distance = 10.0f;
        [SerializeField]private float height = 5.0f;

        // Use this for initialization
        void Start() { }

        // Update is called once per frame
        void LateUpdate()
        {
            // Early out if we don't have a target
            if (!target)
                return;



            // Calculate the current rotation angles
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;

            float currentRotationAngle = this.transform.eulerAngles.y;
            float currentHeight = this.transform.position.y;
            // Damp the rotation around the y-axis
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            // Convert the angle into a rotation
            var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            this.transform.position = target.position;
            // "Behind" follows the damped yaw, not the target's current facing, so turns swing the
            // camera around gradually.
            this.transform.position -= currentRotation * Vector3.forward * distance;

            // Set the height of the camera
            this.transform.position = new Vector3(this.transform.position.x, currentHeight, this.transform.position.z);

            // Always look at the target
            this.transform.LookAt(target);
        }
    }
}
