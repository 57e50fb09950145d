/*
 * Shakes a BaseSprite around a fixed rest position. initShake records the target's current
 * position as that rest point and arms the shake, so setTarget has to come before it. updateShake,
 * called once per frame, first waits out delay seconds. It then moves the target to a random
 * offset within ±shakeWight on each axis for shakeTime seconds, repeats that pass shakeRepeat
 * times, and finally puts the target back at the rest point and disarms itself.
 */
using UnityEngine;

public class ParticleShake : MonoBehaviour {
    public float delay;
    public BaseSprite target = null;
    public bool useFlag;
    public Vector3 shakeWight = new Vector3(0, 0, 0);
    public float shakeTime = 0f;
    public int shakeRepeat = 1;
    
    private float delayTime;
    private float time;
    private int repeatCnt;
    private Vector3 targetOffset = new Vector3(0, 0, 0);

    public void setTarget(BaseSprite sprite) {
        this.target = sprite;
    }

    public void initShake() {
        this.delayTime = 0;
        this.time = 0;
        this.repeatCnt = 0;
        this.useFlag = true;

        if (this.target == null) {
            return;
        }
        this.targetOffset = this.target.getPositionVector3();
    }

    public void updateShake() {
        if (!this.useFlag)  return;
        if (this.target == null) return;

        this.delayTime += Time.deltaTime;
        // Once the delay has passed, delayTime is clamped to delay, so later frames pass this
        // check without the counter growing.
        if (this.delayTime >= this.delay) {
            this.delayTime = this.delay;
        }
        else {
            return;
        }

        this.time += Time.deltaTime;
        // With shakeTime 0.5 and shakeRepeat 3 there are three 0.5-second jitter passes, and
        // repeatCnt reaches 3 at the end of the third. A shakeRepeat of 0 or less still gives one
        // pass. The frame that crosses shakeTime adds no jitter.
        if (this.time >= this.shakeTime) {
            this.repeatCnt++;
            if (this.repeatCnt < this.shakeRepeat) {
                this.time = 0.0f;
            }
            else {
                this.target.setPosition(this.targetOffset);
                this.time = this.shakeTime;
                this.useFlag = false;
            }
        }
        else {
            float wightX = Random.Range(-this.shakeWight.x, this.shakeWight.x);
            float wightY = Random.Range(-this.shakeWight.y, this.shakeWight.y);
            float wightZ = Random.Range(-this.shakeWight.z, this.shakeWight.z);
            Vector3 wight = new Vector3(wightX, wightY, wightZ);
            this.target.setPosition(this.targetOffset + wight);
        }
    }
}
