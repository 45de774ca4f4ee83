/*
 * Serializable pair of an integer id and an achieved flag, saved by Unity through its private
 * fields.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class AchievedObject
    {
        [SerializeField] private int id;
        [SerializeField] private bool achieved;

        public int Id { get => id; set => id = value; }
        public bool Achieved { get => achieved; set => achieved = value; }

        /// <summary>
        /// Constructor without arguments, so the type can be built and then filled in by a
        /// serializer or by the setters.
        /// </summary>
        public AchievedObject() { }
        public AchievedObject(int id, bool achieved)
        {
            Id = id;
            Achieved = achieved;
        }
    }
}
