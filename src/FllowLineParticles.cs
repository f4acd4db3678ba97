/*
 * Flies pooled particle objects in a straight line from a spawn point to a target and recycles
 * them when they arrive. Spawn plays spawnClip, then takes an inactive note from the pool or
 * clones the particleNote template under this object, and records it in a ShowFllowParticles
 * group. Update moves each note along its path every frame and returns arrived notes to the pool.
 * It drops a group once all its notes have arrived and its waitTime has passed since spawning. The
 * static inter points to the last instance that ran Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class FllowLineParticles : MonoBehaviour
{
    private static FllowLineParticles _inter;
    public Transform particleNote;

    public AudioClip spawnClip;
    /// <summary>
    /// Pool of inactive note transforms. After Start the template itself is the first entry, so the
    /// first Spawn reuses the template object rather than cloning it.
    /// </summary>
    List<Transform> hideParticleNotes = new List<Transform>();
    List<ShowFllowParticles> showFllowParticlesList = new List<ShowFllowParticles>();

    public static FllowLineParticles inter
    {
        get { return _inter; }
    }

    private void Awake()
    {
        _inter = this;
    }

    // Use this for initialization
    void Start()
    {
        hideParticleNotes.Add(particleNote);
        particleNote.gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {
        if (showFllowParticlesList.Count > 0)
        {

            // Both loops run backwards, so removing the current entry does not skip the next one.
            for (int i = showFllowParticlesList.Count - 1; i >= 0; i--)
            {
                ShowFllowParticles showFllowParticles = showFllowParticlesList[i];

                for (int j = showFllowParticles.moveNotes.Count - 1; j >= 0; j--)
                {
                    MoveNote note = showFllowParticles.moveNotes[j];
                    Vector3 notePosition = note.note.transform.position;
                    Vector3 targetPosition = note.targetPosition;

                    // value is clamped at 1, the end of the path, so a note settles on its target
                    // and is recycled here on the following frame.
                    if (notePosition == targetPosition)
                    {
                        note.note.gameObject.SetActive(false);
                        HideParticle(note.note);
                        showFllowParticles.moveNotes.Remove(note);

                    }
                    else
                    {
                        // Progress rises 2.3 per second whatever the distance, so every flight
                        // lasts about 1 / 2.3 ≈ 0.43 s.
                        note.value += Time.deltaTime * 2.3f;
                        note.value = note.value > 1.0f ? 1.0f : note.value;
                        Vector3 targPosiotion = iTween.PointOnPath(note.path, note.value);

                        note.note.transform.position = targPosiotion;

                    }
                }

                if (showFllowParticles.moveNotes.Count <= 0)
                {
                    // Wait time is counted from spawn, not arrival. With waitTime 1 and a flight
                    // of about 0.43 s, a group is removed about 1 s after Spawn. isOver lets
                    // holders of the returned object see that it finished.
                    float waitedTime = Time.time - showFllowParticles.noteTime;
                    if (waitedTime >= showFllowParticles.waitTime)
                    {
                        showFllowParticles.isOver = true;
                        showFllowParticlesList.RemoveAt(i);
                    }
                }
            }
        }
    }

    public ShowFllowParticles Spawn(Vector3 spawnPosition, Vector3 targetPosition)
    {
        List<MoveNote> notes = new List<MoveNote>();

        AudionManger.inter.Play(spawnClip, false, false);

        MoveNote moveNote = new MoveNote();

        Transform spawnTransform = null;
        if (hideParticleNotes.Count > 0)
        {
            spawnTransform = hideParticleNotes[0];
            spawnTransform.gameObject.SetActive(true);
            hideParticleNotes.Remove(spawnTransform);
        }

        if (spawnTransform == null)
        {
            // The pool is empty, so it grows by instantiating a new copy of the template as a
            // child of this object.
            GameObject note = NGUITools.AddChild(this.gameObject, particleNote.gameObject);
            spawnTransform = note.transform;
        }

        spawnTransform.transform.position = spawnPosition;
        spawnTransform.name = "ParticleNote";
        moveNote.note = spawnTransform;


        moveNote.targetPosition = targetPosition;
        moveNote.pointPosition = spawnPosition;


        Vector3 x = moveNote.targetPosition - spawnPosition;
        Vector3 z = Vector3.left;
        Vector3.OrthoNormalize(ref x, ref z);

        float distance = Vector3.Distance(moveNote.pointPosition, moveNote.targetPosition);
        Vector3 p1 = spawnPosition;
        Vector3 p2 = moveNote.targetPosition;

        // A two-point path makes the note fly in a straight line from spawn to target.
        moveNote.path = new Vector3[] { p1,p2 };

        notes.Add(moveNote);


        ShowFllowParticles showFllowParticles = new ShowFllowParticles();
        showFllowParticles.pointPosition = spawnPosition;
        showFllowParticles.moveNotes.AddRange(notes);
        showFllowParticles.noteTime = Time.time;
        // The group lives for at least one second after spawning.
        showFllowParticles.waitTime = 1;
        showFllowParticles.isShow = true;

        showFllowParticlesList.Add(showFllowParticles);

        return showFllowParticles;
    }

    public void Spawn(Vector3 spawnPosition, List<Vector3> targetVectors)
    {
        // Each target gets its own single-note group; the groups are not returned.
        for (int i = 0; i < targetVectors.Count; i++)
        {
            Spawn(spawnPosition, targetVectors[i]);
        }
    }

    /// <summary>
    /// 隐藏粒子
    /// </summary>
    private void HideParticle(Transform hideTran)
    {
        // Clears leftover particles so a reused note does not show its old trail at the next spawn
        // point.
        ParticleSystem[] particleSystems = hideTran.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleSystems.Length; i++)
        {
            particleSystems[i].Clear();
        }

        hideParticleNotes.Add(hideTran);
    }

    public class ShowFllowParticles
    {
        public bool isShow = false;
        public bool isOver = false;
        public Vector3 pointPosition = new Vector3();
        public float waitTime = 0;
        public float noteTime = 0;
        /// <summary>
        /// Notes still in flight. Update removes each one when it arrives.
        /// </summary>
        public List<MoveNote> moveNotes = new List<MoveNote>();
    }

    public class MoveNote
    {
        public Transform note;
        public Vector3 targetPosition;
        public Vector3[] path;
        public Vector3 pointPosition;
        /// <summary>
        /// Progress along path, from 0 at spawn to 1 at the target.
        /// </summary>
        public float value = 0;
    }
}
