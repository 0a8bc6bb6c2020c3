/*
 * A special power that rings a phone visible to the camera and sends the nearest victim to answer
 * it. CanBeActivated sometimes rescans the phones and keeps the last one found on screen in
 * phoneToCall. Activate starts the MakeTheCall coroutine on GhostFace: the victim is told to
 * answer at once, then GhostFace plays his call animation, and the phone starts ringing when that
 * animation's length has passed. Deactivate stops the ringing.
 */
using UnityEngine;
using System.Collections;

public class SpecialPower_PhoneCall : SpecialPowerWidget
{
    private bool isAPhoneInViewFrustrum;

    private Object[] phones;
    private Phone phoneToCall = null; 
    public SpecialPower_PhoneCall() : base ("icon_Phone")
    {
        // Right side, two icon heights plus 25 above the bottom.
        SetPosition(new Vector2(Screen.width - (texture.width + 25), Screen.height - (texture.height * 2 + 25 + 5)));

        phones = Object.FindObjectsOfType(typeof(Phone));
    }

    public override void Activate()
    {
        GameStateManager.Instance.ShowTip(TipMenu.Tip.SkillPhone);
        ghostFace.StartCoroutine(MakeTheCall());
    }

    public override void OnUpdate()
    {
    }

    private void SetActiveIfPhoneIsInViewFrustrum()
    {
        // Rescans on about one call in ten; otherwise the previous choice, or null, is kept, so
        // the result can lag behind the camera.
        if (UnityEngine.Random.value < 0.1f)
        {
            phoneToCall = null;
            
            foreach (Phone phone in phones)
            {
                Vector3 pv = Camera.main.WorldToViewportPoint(phone.transform.position);
                
                // In front of the camera (z>0) and strictly inside the viewport on both axes; when
                // several match, the last in the array wins.
                if (pv.z > 0 && pv.x > 0 && pv.x < 1 && pv.y > 0 && pv.y < 1)
                {
                    phoneToCall = phone.GetComponent<Phone>();
                }
            }
        }
    }

    IEnumerator MakeTheCall()
    {
        // The victim is picked and sent before the wait, so they start moving before the phone
        // rings.
        Victim victim = FindClosestVictimToPhone();

        if (victim != null)
        {
            victim.GetStateMachine().ChangeToState_AnswerCallFromGhostFace();
        }

        ghostFace.GetAnimController().MakePhoneCall();
        yield return new WaitForSeconds(ghostFace.GetAnimController().GetLengthOfMakePhoneCall());
        phoneToCall.StartRinging (); 
        
        ghostFace.GetAnimController().Stop();
    }

    public override void Deactivate()
    {
        phoneToCall.StopRinging ();
    }

    public override bool CanBeActivated()
    {
        SetActiveIfPhoneIsInViewFrustrum();

        return !ghostFace.IsZombie && phoneToCall != null;
    }
    
    public override bool IsEnabled()
    {
        return true;
    }
        
    Victim FindClosestVictimToPhone()
    {
        // Squared distance; victims about 316 units or more from the phone are never chosen.
        float closestDistance = 99999.0f;
        Victim closestVictim = null;
        
        var victims = Object.FindObjectsOfType(typeof(Victim));

		foreach(Victim victim in victims)
        {
            float distance = (phoneToCall.transform.position - victim.transform.position).sqrMagnitude;
            if(distance < closestDistance)
            {
                closestDistance = distance;
                closestVictim = victim;
            }
        }
        return closestVictim;
    }
}
