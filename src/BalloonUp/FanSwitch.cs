/*
 * A fan whose switch knob is dragged sideways to blow. Start finds the sibling "fan" animator and
 * the "forceRay" template on the parent, then makes ten ray copies spread vertically and parents
 * them to the fan. Each frame, Update casts each ray sideways, stores the hit point as that ray's
 * endPos and pushes any Rigidbody2D it hits by force*dir. OnDrag snaps the knob to one end, which
 * sets dir to ±1, and starts the looping fan sound. OnPointerUp puts the knob back at rest, clears
 * dir and stops the sound. A coroutine draws stone particles between each ray and its endPos.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;


namespace BalloonUp
{
    public class FanSwitch : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        private Vector3 mousepos;
        private Vector3 clickedPos;
        private Vector3 offSet;

        float min;
        float max;
        /// <summary>
        /// This is -1 when the fan sprite is flipped and 1 otherwise, and it sets the cast
        /// direction and the particle direction.
        /// </summary>
        int isFlipped = 1;
        public float force = 400;
        float offSetMin = -0.2f;
        float offsetMax = 0.2f;
        Vector3 startPos;
        public List<ForceRay> forceRays;
        GameObject forceRay;
        GameObject stonecrisp;

        int dir;
        Animator fanAnim;
        Vector3 parentStartPos;
        int rndId;
        AudioSource fanSfx;
        bool isExplode = false;
        bool isOn;




        // Start is called before the first frame update
        void Start()
        {
            // This random id is only used to build the names passed to GameManager.stopSfx.
            rndId = Random.Range(-99999, 99999);
            stonecrisp = Resources.Load("stoneCrisp") as GameObject;
            fanAnim = transform.parent.Find("fan").GetComponent<Animator>();
            startPos = transform.position;
            parentStartPos = transform.parent.position;
            isFlipped = transform.parent.GetComponent<SpriteRenderer>().flipX ? -1 : 1;
            dir = 0;
            forceRay = transform.parent.Find("forceRay").gameObject;
            forceRays = new List<ForceRay>();
            // Rays are spaced by a twentieth of the fan's height and alternate up and down: i=0
            // sits at 0, i=1 at -1 step, i=2 at +2 steps, up to i=9 at -9 steps, which is 45% of
            // the height below the template.
            var forceRayHeight = transform.parent.GetComponent<SpriteRenderer>().bounds.size.y / 20;
            for (int i = 0; i < 10; i++)
            {
                ForceRay forceray = new ForceRay();
                var tempforceRay = Instantiate(forceRay);
                var plusOrMinus = i % 2 == 0 ? 1 : -1;
                tempforceRay.transform.position = forceRay.transform.position;
                tempforceRay.transform.position = tempforceRay.transform.position + new Vector3(0, i *forceRayHeight * plusOrMinus, 0);
                forceray.ray = tempforceRay;
                // Parenting to the fan makes the rays follow it when it moves.
                tempforceRay.transform.parent = transform.parent;
                forceRays.Add(forceray);
            }


            StartCoroutine("createCrisps");


        }
        IEnumerator createCrisps()
        {
            // The loop checks isExplode only after each pass.
            while (!isExplode)
            {


                yield return new WaitForSeconds(0.2f);
                foreach (var a in forceRays)
                {
                    if (dir != 0)
                    {
                       

                        var tstorecrisp = Instantiate(stonecrisp, transform.parent);
                        // When dir*isFlipped is -1, particles fly from the ray toward its hit
                        // point, and otherwise from the hit point back to the ray. The duration is
                        // distance/10 times a random value from 0 to 1, so a 5-unit gap takes up
                        // to 0.5 s.
                        if (dir * isFlipped == -1)
                        {
                            tstorecrisp.transform.position = a.ray.transform.position;
                            tstorecrisp.transform.DOMove(a.endPos, Vector3.Distance(a.ray.transform.position, a.endPos) / 10 * Random.Range(0f,1f)).SetEase(Ease.Linear).OnComplete(() =>
                            { Destroy(tstorecrisp); });
                        }
                        else
                        {
                            tstorecrisp.transform.position = a.endPos;
                            tstorecrisp.transform.DOMove(a.ray.transform.position, Vector3.Distance(a.ray.transform.position, a.endPos) / 10* Random.Range(0f, 1f)).SetEase(Ease.Linear).OnComplete(() =>
                            { Destroy(tstorecrisp); });
                        }

                    }
                    // This runs for every ray on each pass even when dir is 0, so the fan
                    // animation returns to 0 within 0.2 s of release.
                    fanAnim.SetFloat("fanDir", dir * isFlipped);

                }
            }

        }

        // Update is called once per frame
        void Update()
        {
            if (!isExplode)
            {

                foreach (var a in forceRays)
                {
                    // No length is given, so the cast is unlimited and points opposite the fan's
                    // facing, which is left when unflipped.
                    RaycastHit2D hit = Physics2D.Raycast(a.ray.transform.position, new Vector2(-1 * isFlipped, 0));
                    if (hit.collider != null)
                    {
                        float distance = Mathf.Abs(hit.point.x - hit.transform.position.x);
                        // endPos changes only when the ray hits something; on a miss it keeps its
                        // last value for the particle code.
                        a.endPos = hit.point;
                        if (hit.collider.GetComponent<Rigidbody2D>() != null)
                        {
                            // The push uses dir alone, scaled by frame time: force 400, dir 1 at
                            // 60 fps gives about 6.7 per frame to the right.
                            hit.collider.GetComponent<Rigidbody2D>().AddForce(new Vector3(force * dir * Time.deltaTime, 0, 0));
                        }
                    }

                }
            }
        }


        public void OnPointerDown(PointerEventData eventData)
        {
            clickedPos = Camera.main.ScreenToWorldPoint(eventData.position);
            offSet = transform.position - clickedPos;
            offSet = new Vector3(offSet.x, 0, 0);

        }
        public void OnDrag(PointerEventData eventData)
        {
            mousepos = Camera.main.ScreenToWorldPoint(eventData.position);
            Vector3 a = new Vector3(mousepos.x, transform.position.y, 0) + offSet;
            // The rest spot and both ends follow the fan if it moved since the last release.
            var restX = startPos.x + transform.parent.position.x - parentStartPos.x;
            min = restX + offSetMin;
            max = restX + offsetMax;
            // The knob does not follow the pointer smoothly but snaps to one end: with restX at 2,
            // a pointer at 2.05 puts the knob at 2.2 and sets dir to 1. Only an exact match with
            // restX gives 0.
            if (a.x > restX)
            {
                transform.position = new Vector3(max, transform.position.y, 0);
                dir = 1;
            }
            else if (a.x < restX)
            {
                transform.position = new Vector3(min, transform.position.y, 0);
                dir = -1;
            }
            else
            {
                GameManager.getInstance().stopSfx("fan","" + rndId);
                dir = 0;
            }

            // isOn starts the loop once per press, and any old source is stopped first so two
            // loops never overlap. OnPointerUp resets isOn.
            if (!isOn && dir != 0)
            {
                if (null != fanSfx)
                {

                    fanSfx.Stop();
                    fanSfx = null;
                }
                    fanSfx = Singleton<SoundManager>.Instance.PlayAudio("fan",true);


                    isOn = true;
            }

        }
        public void OnPointerUp(PointerEventData eventData)
        {
            // The rest spot moves by however far the fan has moved since the last release; for
            // example, a fan moved +1 in x shifts startPos by +1. The parent reference is then
            // reset, so the next shift is counted from here.
            startPos = startPos + transform.parent.position - parentStartPos;
            parentStartPos = transform.parent.position;
            transform.position = startPos;
            dir = 0;
            GameManager.getInstance().stopSfx(fanSfx,"fan" + rndId);
            // The looping source is also stopped and dropped here, so the next press starts a new
            // one.
            if (null != fanSfx)
            {
                fanSfx.Stop();
                fanSfx = null;
            }
            isOn = false;


        }
    }
}
