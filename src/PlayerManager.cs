/*
 * Sends ball impulses to the server when this player's trigger touches the match ball, and does
 * nothing while matchManager.freezed is set. Entering the trigger starts a one-second justCollide
 * lockout. It then either dribbles using the joystick or, if Shoot armed shootPending within the
 * last three seconds, shoots toward TargetShoot. While a collider stays inside, every 30th stay
 * callback repeats the same choice for the ball.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    MatchManager matchManager;
    NetworkManager networkManager;
    public bool shootPending;
    public bool justCollide;

    private int stayCount;

    // Start is called before the first frame update
    void Start()
    {
        matchManager = MatchManager.instance;
        networkManager = NetworkManager.instance;
    }

    void OnTriggerEnter(Collider other)
    {
      bool isBall = (other.gameObject == matchManager.BallObject);

      if(matchManager.freezed || justCollide || !isBall)
      {
        return;
      }

      justCollide = true;
      StartCoroutine("ResetJustCollide");

      if(shootPending == false)
      {
          ConductBall();
      }
      else
      {
          PerformShoot();
      }
    }

   void OnTriggerStay(Collider other)
   {
     // The counter advances for any staying collider. The ball check only happens once the
     // threshold is reached.
     stayCount ++;
     if(stayCount >= 30)
     {
         bool isBall = (other.gameObject == matchManager.BallObject);
         
         if(matchManager.freezed || !isBall)
         {
           return;
         }         

         stayCount = 0;

         if(shootPending == false)
          {
              ConductBall();
          }
          else
          {
              PerformShoot();
          }
     }
   }

   void OnTriggerExit(Collider other)
   {
     bool isBall = (other.gameObject == matchManager.BallObject);
         
     if(isBall)
     {
        stayCount = 0;
     }
   }

    public void Shoot()
    {
        // Stopping the pending reset first makes each Shoot call restart the full three-second
        // window.
        StopCoroutine("ResetShoot");
        shootPending = true;
        StartCoroutine("ResetShoot");
    }

    public void PerformShoot()
    {
       matchManager.PlayerAwayObject.GetComponentInChildren<Animator>().SetTrigger("shoot");

       shootPending = false;
       // The integer Range excludes its maximum, so the spread is -30 to 29 degrees around Y. The
       // aim direction is rotated, normalized, scaled to 15, and sent negated.
       int rand = Random.Range(-30, 30);
       float dist = 15f;

       float z = (Quaternion.Euler(0, rand, 0) * (matchManager.TargetShoot.position - matchManager.BallObject.transform.position)).normalized.z * dist;
       float x = (Quaternion.Euler(0, rand, 0) * (matchManager.TargetShoot.position - matchManager.BallObject.transform.position)).normalized.x * dist;

      networkManager.BallImpulse(-x, -z);    
    }

    public void ConductBall()
    {
       float x = UltimateJoystick.GetHorizontalAxis("Joystick")*6f;
       float z = UltimateJoystick.GetVerticalAxis("Joystick")*6f;

       // Joystick axes are scaled by 6 and sent swapped, as (vertical, -horizontal).
       networkManager.BallImpulse(z, -x); 
    }

    IEnumerator ResetShoot()
    {
      yield return new WaitForSeconds(3f);
      shootPending = false;
    }

    IEnumerator ResetJustCollide()
    {
      yield return new WaitForSeconds(1f);
      justCollide = false;
    }
}
