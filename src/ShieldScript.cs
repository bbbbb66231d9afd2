/*
 * Breakable shield whose pieces come off as health drops. Hit subtracts damage and calls
 * RemovePiece until it returns false. Each call removes one random piece while the fraction of
 * pieces left is at least the fraction of health left. At zero health all pieces and the main
 * piece fall free, the owner is knocked back, and the shield is destroyed after 4 seconds.
 * RegisterBreakSword forces that full break at once, and a broken shield ignores further calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShieldScript : MonoBehaviour {
    public Rigidbody[] breakablePieces;
    public float health;
    public Rigidbody mainPiece;
    public SwordFollowerScript owner;
    /// <summary>
    /// Indices of breakablePieces still attached; each detached piece is picked at random from this
    /// list.
    /// </summary>
    private List<int> unbrokenPieces;

    /// <summary>
    /// Starting health, captured in Start, which sets the scale for the piece ratio.
    /// </summary>
    private float maxHealth;
    void Start () {
        maxHealth = health;
        unbrokenPieces = new List<int>(breakablePieces.Length);
        for (int i = 0; i < breakablePieces.Length; i++) {
            unbrokenPieces.Add(i);
        }
    }

    public bool IsBroken () {
        return health <= 0;
    }

    private bool RemovePiece () {
        if (health <= 0) {
            // Also catches pieces that were already detached but not yet destroyed; all are
            // removed after 4 seconds.
            for (int i = 0; i < breakablePieces.Length; ++i) {
                if (breakablePieces[i]) {
                    breakablePieces[i].transform.parent = null;
                    breakablePieces[i].rigidbody.isKinematic = false;
                    Destroy(breakablePieces[i].gameObject, 4);
                }
            }

            mainPiece.transform.parent = null;
            mainPiece.rigidbody.isKinematic = false;
            owner.bodyRig.StartNewAnimation(UpperBodyPhysics.RAGDOLL, 0.75f, true);
            owner.bodyRig.movement.SetVelocity(-5);
            Destroy(gameObject,4);
            // Returning false here ends the caller's loop after the full break.
            return false;
        }
        
        int numPieces = unbrokenPieces.Count;
        // With 4 pieces, a maximum of 100 and health 60: 4/4 and 3/4 are at least 0.6, so two
        // pieces come off, and 2/4 stops it. With no pieces the ratio is NaN, the comparison is
        // false, and nothing happens.
        if (numPieces / (float) breakablePieces.Length >= health/maxHealth) {
            int id = (int) (Random.value * unbrokenPieces.Count);
            int pieceId = unbrokenPieces[id];
            unbrokenPieces.RemoveAt(id);
            breakablePieces[pieceId].transform.parent = null;
            breakablePieces[pieceId].rigidbody.isKinematic = false;
            owner.bodyRig.StartNewAnimation(UpperBodyPhysics.RAGDOLL, 0.35f, true);
            owner.bodyRig.movement.SetVelocity(-5);
            return true;
        }
        return false;
    }


    public void Hit (float amount, bool slideBack) {
        if (IsBroken()) {
            return;
        }
        if (slideBack) {
            owner.bodyRig.movement.SetVelocity(5);
        }
        health -= amount;
        // The empty-bodied loop repeats until the ratio is satisfied or the full break has run; a
        // zero-damage hit at full health still removes one piece, since 1 >= 1.
        while (RemovePiece()){}
    }

    public void RegisterBreakSword () {
        if (IsBroken()) {
            return;
        }
        health = 0;
        while (RemovePiece()){}
    }
}
