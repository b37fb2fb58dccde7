/*
 * Each frame, turns raw axis input into a unit direction, drives the animator with it and moves
 * the Rigidbody2D by it.
 */
using UnityEngine;

public class Movimiento : MonoBehaviour
{
    Rigidbody2D rigidbody;
    Animator animator;
    public float velocidad;
    Vector2 movimiento;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        rigidbody = GetComponent<Rigidbody2D> ();
        velocidad = 5.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // Movimiento.
       movimiento = new Vector2();
       movimiento.x = Input.GetAxisRaw("Horizontal");
       movimiento.y = Input.GetAxisRaw("Vertical");
       // Diagonal input (1,1) becomes about (0.707,0.707), so diagonal movement is no faster than
       // straight movement.
       movimiento.Normalize ();

       

        if (movimiento!= Vector2.zero) {
            animator.SetFloat ("Movimiento X", movimiento.x);
            animator.SetFloat ("Movimiento Y", movimiento.y);
            animator.SetBool ("Moviendo", true);
        } else 
        {
            // While stopped, the direction floats keep their last values.
            animator.SetBool ("Moviendo", false);

        }

        // The step is velocidad times fixedDeltaTime, e.g. 5.5 × 0.02 = 0.11 units.
        rigidbody.MovePosition ( rigidbody.position + velocidad * Time.fixedDeltaTime * movimiento.normalized);

    }


}
