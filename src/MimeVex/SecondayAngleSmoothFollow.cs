using UnityEngine;

namespace MimeVex
{/// <summary>
/// For applications using Third Person Smooth Follow with an Angle Control Zoom.
/// Just attach this script on the main camera.
/// </summary>
    [AddComponentMenu("Camera-Control/Seconday Angle SmoothFollow")]
    public class SecondayAngleSmoothFollow : MonoBehaviour
    {
        #region Instance Variables
        /// <summary>
        /// When true, the camera follows a child pivot turned by AngleDifference in place of the
        /// target itself.
        /// </summary>
        public bool SecondaryView = false;

        public bool ZoomIn = false;

        // Attack to the Camera

        //The angle difference between two worlds
        public float AngleDifference = 120.0f;

        // The target we are following
        public Transform target;
        //The distance in the x-z plane to the target
        public float distance = 10.0f;
        // the height we want the camera to be above the target
        public float height = 5.0f;

        // How much we
        public float heightDamping = 2.0f;
        public float rotationDamping = 0.5f;
        public float zoomDamping = 1.0f;

        public float normalFieldOfView = 60.0f;
        public float zoomStateFieldOfView = 50.0f;

        private Transform secondaryViewTarget;
        private Transform primaryViewTarget;
        
        private float CurrentFieldOfView;
        private float DesiredFieldOfView;
        #endregion Instance Variables

        #region Monobehaviour
        // Use this for initialization
        void Start()
        {
            CurrentFieldOfView = normalFieldOfView;
            DesiredFieldOfView = normalFieldOfView;
            if (target != null)
            {
                CreateGameObjects();
            }
        }

        /// <summary>
        /// Builds the secondary pivot as a child of the target, so it moves with the target but
        /// keeps its yaw offset. The original target is stored because target is reassigned every
        /// frame.
        /// </summary>
        private void CreateGameObjects()
        {
            GameObject Go = new GameObject("GO");
            secondaryViewTarget = Go.transform;
            secondaryViewTarget.parent = target;
            secondaryViewTarget.localPosition = Vector3.zero;
            secondaryViewTarget.localRotation = Quaternion.Euler(0, AngleDifference, 0);
            primaryViewTarget = target;
        }

        // Update is called once per frame
        void LateUpdate()
        {
            //  Early out if we dont have a target

            if (!target) return;

            // Covers a target assigned after Start, which never built the pivot, or one that
            // replaces the target already followed.
            if (target != secondaryViewTarget && target != primaryViewTarget)
            {
                CreateGameObjects();
            }

            // Flipping SecondaryView makes the damped rotation swing the camera around to the
            // other angle rather than cut to it.
            target = SecondaryView ? secondaryViewTarget : primaryViewTarget;

            CurrentFieldOfView = GetComponent<Camera>().fieldOfView;

            if (ZoomIn)
            {
                DesiredFieldOfView = zoomStateFieldOfView;
            }
            else
            {
                DesiredFieldOfView = normalFieldOfView;
            }

            // Field of view eases toward the zoom or normal value at zoomDamping per second. It
            // reads back the camera's current value, so outside changes are blended too.
            GetComponent<Camera>().fieldOfView = Mathf.Lerp(CurrentFieldOfView, DesiredFieldOfView, zoomDamping * Time.deltaTime);
            // Calculate the current rotation angles
            float wantedRotationAngle = target.eulerAngles.y;
            float wantedHeight = target.position.y + height;

            float currentRotationAngle = transform.eulerAngles.y;
            float currentHeight = transform.position.y;

            // Damp the rotation around the y-axis, the short way round
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

            // Damp the height
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

            // Convert the angle into a rotation
            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            // Set the position of the camera on the x-z plane to:
            // distance meters behind the target
            transform.position = target.position;
            // Places the camera distance units behind the damped heading. Height is then
            // overridden separately.
            transform.position -= currentRotation * Vector3.forward * distance;

            // Set the height of the camera
            transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

            // Always look at the target
            transform.LookAt(target);
        }
        #endregion Monobehaviour
    }
}
