/*
 * Drives a fan machine that pulls physics bodies toward itself along ten raycast lines. Start
 * finds its child parts, clones the forceRay child ten times at random local heights, and starts a
 * looping air sound. It also starts a coroutine that streams stone-crisp particles from each ray's
 * hit point back to the ray. Each frame spins the fan, casts every ray and pushes any hit
 * Rigidbody2D back toward it. setFan raises the fan level: level 1 fails the game after two
 * seconds, and level 2 explodes the core.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace BalloonUp
{

    /// <summary>
    /// Pairs a cloned ray object with the point its latest raycast hit. Update writes endPos and
    /// createCrisps reads it.
    /// </summary>
    public class ForceRay
    {
        public GameObject ray;
        public Vector3 endPos;
    }
    public class Vanilator : MonoBehaviour
    {
        public GameObject[] fans;
        public bool Horizontal;
        GameObject fan;
        bool isFlipped = false;
        GameObject core;
        GameObject entrance;
        public List<ForceRay> forceRays;
        GameObject forceRay;
        GameObject stonecrisp;
        /// <summary>
        /// +1, or -1 when the sprite is flipped on x. It sets the spin, ray and force directions.
        /// </summary>
        int dir;
        public float force = 400;
        int rndId;
        AudioSource airSfx;
        /// <summary>
        /// Highest fan level passed to setFan so far, starting at 0.
        /// </summary>
        int type;
        // Use this for initialization
        void Start()
        {
            rndId = Random.Range(-99999, 99999);
            entrance = transform.Find("entrance").gameObject;
            stonecrisp = Resources.Load("stonecrisp") as GameObject;
            core = transform.Find("core").gameObject;
            fan = transform.Find("fans").gameObject;
            isFlipped = transform.GetComponent<SpriteRenderer>().flipX;
            airSfx = SoundManager.Instance.PlayAudio("air", true);
            // fans needs at least three entries; only the first is shown at start.
            fans[0].SetActive(true);
            fans[1].SetActive(false);
            fans[2].SetActive(false);
            dir = isFlipped ? -1 : 1;
            forceRay = transform.Find("forceRay").gameObject;

            forceRays = new List<ForceRay>();

            float val = GetComponent<SpriteRenderer>().bounds.size.y / 20;
            for (int i = 0; i < 10; ++i)
            {
                ForceRay forceRay1 = new ForceRay();
                var newRay = Instantiate(forceRay);
                newRay.transform.parent = transform;
                newRay.transform.localPosition = forceRay.transform.localPosition;
                newRay.transform.localRotation = Quaternion.Euler(Vector3.zero);
                // Each clone sits up to 0.6 units above or below the template in local y.
                newRay.transform.localPosition += new Vector3(0, Random.Range(-0.6f, 0.6f), 0);
                forceRay1.ray = newRay;
                forceRays.Add(forceRay1);

            }
            StartCoroutine("createCrisps");
        }

        IEnumerator createCrisps()
        {
            // The flag is checked only before each wait, so one batch can still spawn after an
            // explosion.
            while (!isExplode)
            {
                yield return new WaitForSeconds(0.2f);
                foreach (ForceRay r in forceRays)
                {
                    GameObject tstorecrisp = Instantiate(stonecrisp, transform.parent);
                    tstorecrisp.transform.position = r.endPos;
                    // Duration is distance/10 times a random 0..1, e.g. 5 units takes up to 0.5 s.
                    // The crisp is removed on arrival.
                    tstorecrisp.transform.DOMove(r.ray.transform.position, Vector3.Distance(r.ray.transform.position, r.endPos) / 10 * Random.Range(0.0f, 1f), false).SetEase(Ease.Linear).OnComplete(delegate
                    {
                        Destroy(tstorecrisp);
                    });
                }
            }
        }
        // Update is called once per frame
        void Update()
        {
            
            if (fan != null)
            {
                // Degrees per frame, not scaled by frame time; the top fan level turns slower.
                float speed = 20;
                if (type == 2) speed = 5;
                fan.transform.Rotate(new Vector3(0, 0, dir * speed));
            }
            if (!isExplode)
            {
                foreach (ForceRay r in forceRays)
                {
                    var raycastVector = Vector2.zero;
                    if (Horizontal)
                    {
                        raycastVector = new Vector2(dir, 0);
                    }
                    else
                    {
                        raycastVector = new Vector2(0, -dir);
                    }
                    RaycastHit2D hit = Physics2D.Raycast(r.ray.transform.position, raycastVector);
                    if (null != hit.collider)
                    {
                        float dis;
                        if (Horizontal)
                        {
                            dis = Mathf.Abs(hit.point.x - hit.transform.position.x);
                        }
                        else
                        {
                            dis = Mathf.Abs(hit.point.y - hit.transform.position.y);
                        }
                        r.endPos = hit.point;
                        if (null != hit.collider.GetComponent<Rigidbody2D>())
                        {
                            // Force is opposite to the ray, so bodies are pulled toward the ray
                            // origin. At 60 fps, 400 gives about 6.7 per frame.
                            if (Horizontal)
                                hit.collider.GetComponent<Rigidbody2D>().AddForce(new Vector3(-force * dir * Time.deltaTime, 0, 0));
                            else
                                hit.collider.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, force * dir * Time.deltaTime, 0));

                        }
                    }
                }
            }


        }


        public void setFan(int fanType)
        {
            if (isExplode)
                return;
            fans[0].SetActive(false);
            fans[1].SetActive(false);
            fans[2].SetActive(false);
            // The level never drops: a lower request re-shows the current fan. The switch below
            // still acts on the requested value.
            if (fanType >= type)
                type = fanType;
            fans[type].SetActive(true);
            switch (fanType)
            {
                case 0:

                    break;
                case 1:
                    // Calls GameFail two seconds later, which reports a loss to GameCtrl.
                    Invoke("GameFail",2.0f);
                    break;
                case 2:
                    core.GetComponent<Animator>().SetTrigger("explode");
                    // Also makes later setFan calls return at once, and stops raycasts, force and
                    // new crisp batches.
                    isExplode = true;
                    entrance.SetActive(false);
                    SoundManager.Instance.PlayAudio("explosion");
                    airSfx.Stop();
                    break;
            }

        }

        private void GameFail()
        {
            GameCtrl.Instance.GameResult(false);
        }
        bool isExplode;

        private void OnDestroy()
        {
            // Stops the looping air sound if it is still held. After an explosion it was already
            // stopped in setFan.
            if (null != airSfx)
            {
                airSfx.Stop();
                airSfx = null;
            }
        }
    }
}
