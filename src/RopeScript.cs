#region

using System;
using UnityEngine;

#endregion

/// <summary>
///     Rope script, which is attached to all elements of a rope, identifying elements positions.
/// </summary>
public class RopeScript : MonoBehaviour {
    #region Public members

    /// <summary>
    ///     The position of anchorage of hooks elements' in chain
    /// </summary>
    public Transform[] ropeElements;

    /// <summary>
    ///     The helicopter rigidbody
    /// </summary>
    public Rigidbody2D helicopter;

    /// <summary>
    ///     The rope colliders
    /// </summary>
    public CircleCollider2D[] colliders;

    /// <summary>
    ///     gets a value indicating whether this instance is crate attached.
    /// </summary>
    /// <value>
    ///     <c>true</c> if this instance is crate attached; otherwise, <c>false</c>.
    /// </value>
    public bool isCrateAttached;

    /// <summary>
    ///     The active hook.
    /// </summary>
    [HideInInspector]
    public bool activeHook;

    #endregion
    #region Private members

    /// <summary>
    ///     The control script
    /// </summary>
    private ControlScript controlScript;

    /// <summary>
    ///     The helicopter chain connected anchor
    /// </summary>
    private readonly Vector2 helicopterConnectedAnchor = new Vector2(0f, 0.28f);

    /// <summary>
    ///     The hook component
    /// </summary>
    private Transform hook;

    /// <summary>
    ///     The hook joint component
    /// </summary>
    private HingeJoint2D hookJoint;

    /// <summary>
    ///     The chain connected anchor
    /// </summary>
    private readonly Vector2 chainConnectedAnchor = new Vector2(0f, -0.13f);

    /// <summary>
    ///     The hook chain anchor
    /// </summary>
    private readonly Vector2 chainAnchor = new Vector2(0f, 0.13f);

    /// <summary>
    ///     The hook connected anchor
    /// </summary>
    private readonly Vector2 hookConnectedAnchor = new Vector2(0f, -0.24f);

    /// <summary>
    ///     The hook anchor
    /// </summary>
    private readonly Vector2 hookAnchor = new Vector2(0f, 0.23f);

    /// <summary>
    ///     To not have movement for several times in 1 frame
    /// </summary>
    private DateTime lastActionTime = DateTime.MinValue;

    /// <summary>
    ///     The number of hook's chain elements
    /// </summary>
    private int ropeElementsCnt;

    /// <summary>
    ///     The active chain elements count
    /// </summary>
    private int activeChainCnt;

    /// <summary>
    ///     The sprite renderer
    /// </summary>
    private SpriteRenderer hookSpriteRenderer;

    /// <summary>
    ///     The normal time iteration
    /// </summary>
    private readonly int normalTimeIteration = 150;

    #endregion
    #region Public methods and operators

    /// <summary>
    ///     Runs before the first frame; attaches all rope elements to the helicopter's rigidbody and hides the hook
    /// </summary>
    private void Start() {
        controlScript = GetComponentInParent<ControlScript>();

        ropeElementsCnt = ropeElements.Length;
        // The last element is taken as the hook, so the array must list the chain from the
        // helicopter down to the hook and hold at least one element.
        hook = ropeElements[ropeElementsCnt - 1];
        hookJoint = hook.GetComponent<HingeJoint2D>();

        for (int i = 0; i < ropeElementsCnt; i++) {
            Transform itemTransform = ropeElements[i];
            HingeJoint2D itemJoint = itemTransform.GetComponent<HingeJoint2D>();

            // Every element starts joined straight to the helicopter, which keeps the rope
            // gathered under it until elements are activated.
            itemJoint.connectedBody = helicopter;
            itemJoint.connectedAnchor = helicopterConnectedAnchor;
            itemJoint.anchor = chainAnchor;
        }

        hookSpriteRenderer = hook.GetComponent<SpriteRenderer>();
        hookSpriteRenderer.enabled = false;
    }

    /// <summary>
    ///     Update method, which controls movement of chain elements depends on their position and activity
    /// </summary>
    private void FixedUpdate() {
        // Activation stops one short of the full count, so the topmost element stays on the
        // helicopter while the hook is out.
        if (activeHook && activeChainCnt < ropeElementsCnt - 1 &&
            lastActionTime.AddMilliseconds(normalTimeIteration) < DateTime.Now) {
            ActiveNextRopeElement();
        }

        // The rope is never reeled in while a crate is attached, even after HideHook.
        if (!isCrateAttached && (!activeHook && activeChainCnt > 0 && lastActionTime.AddMilliseconds(normalTimeIteration) < DateTime.Now)) {
            RemoveFirstRopeElement();
        }

        // To fix chain movement when it's not active with current code basic
        if (!isCrateAttached && (!activeHook && activeChainCnt == 0 &&
                                 lastActionTime.AddMilliseconds(normalTimeIteration) < DateTime.Now &&
                                 hookJoint.connectedBody != helicopter)) {
            hookJoint.connectedBody = helicopter;
            hookJoint.connectedAnchor = helicopterConnectedAnchor;
            hookJoint.anchor = chainAnchor;
            hookSpriteRenderer.enabled = false;
        }
    }

    /// <summary>
    ///     Starts the hook.
    /// </summary>
    public void StartHook() {
        activeHook = true;

        hook.transform.rotation = Quaternion.identity;

        // With an opponent using camouflage, single player and AI hooks stay hidden while still
        // active.
        if (!(controlScript.playerType != PlayerType.SinglePlayer &&
               controlScript.playerType != PlayerType.AI) && PowerUpsManager.instance.opponentIsUsingCamouflage) {
            return;
        }

        hookSpriteRenderer.enabled = true;
    }

    /// <summary>
    ///     Hides the hook.
    /// </summary>
    public void HideHook() {
        activeHook = false;
    }
    #endregion
    #region Private methods

    /// <summary>
    ///     Actives the next rope element.
    /// </summary>
    private void ActiveNextRopeElement() {
        if (activeChainCnt >= ropeElementsCnt) {
            return;
        }

        // Elements are linked from the hook upward: the first step joins the hook to the element
        // above it, each later step joins the next element higher up.
        Transform itemTransform = ropeElements[ropeElementsCnt - 1 - activeChainCnt];
        HingeJoint2D hingeJoint = itemTransform.GetComponent<HingeJoint2D>();

        // The hook joint uses its own anchors because the hook sprite differs in size from a chain
        // link.
        if (activeChainCnt == 0) {
            hingeJoint.connectedBody = ropeElements[ropeElementsCnt - 2 - activeChainCnt]
                .GetComponent<Rigidbody2D>();
            hingeJoint.connectedAnchor = hookConnectedAnchor;
            hingeJoint.anchor = hookAnchor;
        } else if (activeChainCnt == ropeElementsCnt - 1) {
            hingeJoint.connectedBody = helicopter;
            hingeJoint.connectedAnchor = helicopterConnectedAnchor;
            hingeJoint.anchor = chainAnchor;
            hingeJoint.transform.rotation = Quaternion.identity;
        } else {
            hingeJoint.connectedBody = ropeElements[ropeElementsCnt - 2 - activeChainCnt]
                .GetComponent<Rigidbody2D>();
            hingeJoint.connectedAnchor = chainConnectedAnchor;
            hingeJoint.anchor = chainAnchor;
        }

        lastActionTime = DateTime.Now;
        activeChainCnt++;
    }

    /// <summary>
    ///     Removes the first rope element.
    /// </summary>
    private void RemoveFirstRopeElement() {
        if (activeChainCnt == 0) {
            return;
        }

        // This frees the element most recently linked: with count n it indexes the same element
        // that the step which raised the count to n used.
        Transform itemTransform = ropeElements[ropeElementsCnt - 1 - activeChainCnt];
        HingeJoint2D hingeJoint = itemTransform.GetComponent<HingeJoint2D>();

        hingeJoint.connectedBody = helicopter;
        hingeJoint.connectedAnchor = helicopterConnectedAnchor;
        hingeJoint.anchor = chainAnchor;
        lastActionTime = DateTime.Now;
        activeChainCnt--;

        foreach (Transform item in ropeElements) {
            // Rotations are reset so freed elements do not hang at the angle they had while
            // linked.
            item.rotation = Quaternion.identity;
        }
    }

    public void SetColliders(int state) {
        for (int i = 0; i < colliders.Length; i++) {
            // State 1 gives a radius of 0.5; any other value gives 0.12.
            colliders[i].radius = state == 1 ? 0.5f : 0.12f;
        }
    }

    /// <summary>
    ///     Hides hook immediate
    /// </summary>
    public void HideHookImmediate() {
        activeHook = false;
        // The crate is detached first, then destroyed and dropped from the level's crate list if
        // the hook still refers to it.
        controlScript.hookScript.DetachCrate(false);
        if (controlScript.hookScript.attachedCrate != null) {
            LevelManagerScript.instance.levelCrates
                .Remove(LevelManagerScript.GetItemNameId(controlScript.hookScript.attachedCrate.name));
            Destroy(controlScript.hookScript.attachedCrate);
        }

        // The rope is unwound at once, ignoring the 150 ms spacing that FixedUpdate keeps.
        for (int i = activeChainCnt; i > 0; i--) {
            RemoveFirstRopeElement();
        }

        hookJoint.connectedBody = helicopter;
        hookJoint.connectedAnchor = helicopterConnectedAnchor;
        hookJoint.anchor = chainAnchor;
        hookSpriteRenderer.enabled = false;
    }

    #endregion
}
