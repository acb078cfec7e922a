/*
 * Computes and previews retreat points on the horizontal plane. Context carries an enemy's current
 * action, its target position and a dirty flag; EnemyMoveCtrler steers toward targetPos while the
 * flag is set and clears it on arrival. Tools.MoveAwayWith places a point at unitRange * scale
 * from `to`, in the direction of `from`, optionally turned about the up axis. The MoveAwayData
 * overloads first add a random offset to the scale and pick a random angle through RandomEx.Split.
 * DrawGizmo outlines the four annular sectors that bound those random choices, reusing static
 * buffers on every call.
 */
using System;
using UnityEngine;

namespace EnemyAI
{
    [Serializable]
    public class Context
    {
        public Enemy owner;
        public bool isDirty;
        public Action onUpdate;
        public ActionType actionType;
        public Vector3 targetPos;

        /// <summary>
        /// The action is stored before Update runs, so onUpdate listeners already see the new
        /// actionType.
        /// </summary>
        public void Update(ActionType type)
        {
            actionType = type;
            Update();
        }
        /// <summary>
        /// Setting the dirty flag makes the mover resume steering toward targetPos; listeners are
        /// notified afterwards.
        /// </summary>
        public void Update()
        {
            isDirty = true;
            onUpdate?.Invoke();
        }
    }

    public static class Tools
    {
        /// <summary>
        /// Distances are multiples of unitRange and angles are degrees about the up axis. Each
        /// split field is a fraction of its random value and marks the inner edge of that band in
        /// DrawGizmo.
        /// </summary>
        [Serializable]
        public class MoveAwayData
        {
            public float randomRange;
            [Range(0, 1)]
            public float splitRange;
            public float randomAngle;
            [Range(0, 1)]
            public float splitAngle;
            public float scaleOfRange = 2;
        }

        /// <summary>
        /// Two radius pairs (near band, far band) and two angle pairs (left, right); each DrawGizmo
        /// call overwrites them.
        /// </summary>
        static float[][] _rss4Gzm = new float[][] { new float[2], new float[2] }, _ass4Gzm = new float[][] { new float[2], new float[2] };
        /// <summary>
        /// Largest angle step, in degrees, between the chords that approximate an arc.
        /// </summary>
        static float _minA4Gzm = 5;
        public static void DrawGizmo(Vector3 from, Vector3 to, float unitRange, MoveAwayData data)
        {
            // Example: unitRange 1, scaleOfRange 2, randomRange 1, splitRange 0.5 give radius
            // bands 1 to 1.5 and 2.5 to 3 around `to`.
            _rss4Gzm[0][0] = unitRange * (data.scaleOfRange - data.randomRange);
            _rss4Gzm[0][1] = unitRange * (data.scaleOfRange - data.randomRange * data.splitRange);
            _rss4Gzm[1][0] = unitRange * (data.scaleOfRange + data.randomRange);
            _rss4Gzm[1][1] = unitRange * (data.scaleOfRange + data.randomRange * data.splitRange);
            _ass4Gzm[0][0] = -data.randomAngle;
            _ass4Gzm[0][1] = -data.randomAngle * data.splitAngle;
            _ass4Gzm[1][0] = data.randomAngle * data.splitAngle;
            _ass4Gzm[1][1] = data.randomAngle;

            // Sectors are centred on the direction from `to` back toward `from`, the same heading
            // MoveAwayWith uses.
            var vTo2From = (from - to).normalized;
            for (int i = 0; i < _ass4Gzm.Length; i++)
            {
                for (int j = 0; j < _rss4Gzm.Length; j++)
                {
                    DrawGizmoArea(to, vTo2From, _ass4Gzm[i], _rss4Gzm[j]);
                }
            }
        }
        static void DrawGizmoArea(Vector3 p, Vector3 vTo2From, float[] angles, float[] ranges)
        {
            var distance = Mathf.Abs(angles[0] - angles[1]);
            var lines = (int)(distance / _minA4Gzm);
            if (lines > 0)
            {
                var distance2 = distance / lines;
                var temp = new float[lines + 2];
                temp[lines + 1] = temp[0] = angles[0];
                temp[lines + 1] = angles[1];
                lines++;
                for (int i = 1; i < lines; i++)
                {
                    temp[i] = angles[0] + distance2 * i;
                }
                angles = temp;
            }

            Vector3 st, ft;
            Vector3 ss, fs;
            var vTo2F_s = Quaternion.AngleAxis(angles[0], Vector3.up) * vTo2From;

            st = ss = vTo2F_s * ranges[0] + p;
            ft = fs = vTo2F_s * ranges[1] + p;

            // Draws the first radial edge, then the inner and outer chords between consecutive
            // angles, then the last radial edge, which closes the outline.
            Gizmos.DrawLine(st, fs);
            for (int i = 1; i < angles.Length; i++)
            {
                var vTo2F = Quaternion.AngleAxis(angles[i], Vector3.up) * vTo2From;

                st = vTo2F * ranges[0] + p;
                ft = vTo2F * ranges[1] + p;

                Gizmos.DrawLine(st, ss);
                Gizmos.DrawLine(ft, fs);

                ss = st;
                fs = ft;
            }

            Gizmos.DrawLine(st, ft);
        }

        public static Vector3 MoveAwayWith(MonoBehaviour from, MonoBehaviour to, float unitRange, MoveAwayData data)
        {
            // A zero range skips the random call and adds nothing to the scale.
            var r = data.randomRange == 0 ? 0 : RandomEx.Split(data.randomRange, data.splitRange);
            var a = data.randomAngle == 0 ? 0 : RandomEx.Split(data.randomAngle, data.splitAngle);
            return MoveAwayWith(from.transform.position, to.transform.position, unitRange, r + data.scaleOfRange, a);
        }
        public static Vector3 MoveAwayWith(MonoBehaviour from, MonoBehaviour to, float unitRange, float scaleOfRange, float angle)
        {
            return MoveAwayWith(from.transform.position, to.transform.position, unitRange, scaleOfRange, angle);
        }
        public static Vector3 MoveAwayWith(Transform from, Transform to, float unitRange, MoveAwayData data)
        {
            var r = data.randomRange == 0 ? 0 : RandomEx.Split(data.randomRange, data.splitRange);
            var a = data.randomAngle == 0 ? 0 : RandomEx.Split(data.randomAngle, data.splitAngle);
            return MoveAwayWith(from.position, to.position, unitRange, r + data.scaleOfRange, a);
        }
        public static Vector3 MoveAwayWith(Transform from, Transform to, float unitRange, float scaleOfRange, float angle)
        {
            return MoveAwayWith(from.position, to.position, unitRange, scaleOfRange, angle);
        }
        public static Vector3 MoveAwayWith(Vector3 from, Vector3 to, float unitRange, MoveAwayData data)
        {
            var r = data.randomRange == 0 ? 0 : RandomEx.Split(data.randomRange, data.splitRange);
            var a = data.randomAngle == 0 ? 0 : RandomEx.Split(data.randomAngle, data.splitAngle);
            return MoveAwayWith(from, to, unitRange, r + data.scaleOfRange, a);
        }
        public static Vector3 MoveAwayWith(Vector3 from, Vector3 to, float unitRange, float scaleOfRange, float angle)
        {
            // Example: from (3,0,0), to the origin, unitRange 1, scale 2 and angle 0 give (2,0,0).
            // If from equals to, the direction normalizes to zero and the result is `to`.
            var dir = from - to;
            // Turning about world up keeps the vertical part of dir; only the horizontal heading
            // changes.
            if (angle != 0)
                dir = Quaternion.AngleAxis(angle, Vector3.up) * dir;
            return to + dir.normalized * (unitRange * scaleOfRange);
        }
    }
}
