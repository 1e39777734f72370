using UnityEngine;

namespace MimeVex
{
    /// <summary>
    /// Spawns traffic cars ahead of the player. The gap between spawns shrinks as the difficulty
    /// level rises.
    /// </summary>
    public class TrafficManager : MonoBehaviour
    {
        public bool pause = false;
        #region Instance Variables

        private float LevelStartTime;

        // TOP THREE VARIABLES CAN BE CHANGED AT RUNTIME

        public float levelTimeSpan = 1.0f; // change difficulty levels by changing this variable

        private int defficultyLevel = 1;   // rises from 1 as time goes by

        public float MinTimeSpan = 2.0f;
        public float MaxTimeSpan = 14.0f;

        public Camera mainCamera;

        public Transform Player;

        public float yAxis = 1.2f;  // where should the car be generated

        public float[] xAxisLanes;  // where should the car be generated

        private float LastNotedTime;

        public GameObject[] cars;

        #endregion Instance Variables

        #region Monobehaviour

        void Start()
        {
            LevelStartTime = Time.time;
            LastNotedTime = Time.time;
        }

        // Update is called once per frame
        void Update()
        {
            // Difficulty rises once every levelTimeSpan minutes. With the default of 1, the level
            // goes up every 60 seconds.
            if (Time.time - LevelStartTime >= levelTimeSpan * 60)
            {
                defficultyLevel++;
                LevelStartTime = Time.time;
            }
            // A new threshold is drawn every frame, so spawn timing varies. At level 2 the 2–14 s
            // range becomes 1–7 s.
            if (!pause && Time.time - LastNotedTime >= Random.Range(MinTimeSpan, MaxTimeSpan) / defficultyLevel)
            {
                // Cars appear at the far clip distance ahead of the player, so they come into view
                // from the horizon. xAxisLanes and cars must both be non-empty.
                Vector3 CarOriginCoordinates = new Vector3(xAxisLanes[Random.Range(0, xAxisLanes.Length)], yAxis, Player.position.z + mainCamera.farClipPlane);
                
                int carIndex = Random.Range(0, cars.Length);
                Instantiate(cars[carIndex], CarOriginCoordinates, Quaternion.identity);
                LastNotedTime = Time.time;
            }
        }
        #endregion Monobehaviour
    }
}
