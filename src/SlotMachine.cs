using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A slot machine of NGUI sprite reels. Spin turns every reel through the prize symbols, one
/// symbol a frame, then stops the reels one after another: all on the prize's symbol for a prize,
/// not all alike for none. OnAnimationComplete reports the result once the last reel stops.
/// </summary>
public class SlotMachine : MonoBehaviour
{
    public delegate void AnimationCompleteHandler(bool hasPrize);
    public event AnimationCompleteHandler OnAnimationComplete;

    #region EDITOR

    [SerializeField]
    private List<UISprite> reels;

    /// <summary>
    /// Sprite names of the prize symbols, indexed by prize slot (GameController.Prize values).
    /// </summary>
    [SerializeField]
    private List<string> symbols;

    /// <summary>
    /// Seconds from Spin until the first reel stops.
    /// </summary>
    [SerializeField]
    private float spinTime = 2f;

    /// <summary>
    /// Seconds between one reel stopping and the next.
    /// </summary>
    [SerializeField]
    private float reelStagger = 0.5f;

    #endregion

    private bool spinning;
    private float spinStart;
    private int slot;
    private int stoppedReels;
    private int[] positions;
    private int[] results;
    private System.Random random = new System.Random();

    #region Public methods

    /// <summary>
    /// Starts the reels; slot 0 to 3 stops them all on that prize's symbol, -1 on no prize.
    /// </summary>
    public void Spin(int slot)
    {
        this.slot = slot;
        positions = new int[reels.Count];
        results = new int[reels.Count];

        for(int i = 0; i < reels.Count; i++)
        {
            positions[i] = i % symbols.Count;
            results[i] = slot >= 0 ? slot : random.Next(symbols.Count);
        }

        // A losing line must not come up all alike, so such a draw moves its last reel on.
        if(slot < 0 && reels.Count > 1 && System.Array.TrueForAll(results, r => r == results[0]))
            results[reels.Count - 1] = (results[0] + 1) % symbols.Count;

        stoppedReels = 0;
        spinStart = Time.time;
        spinning = true;
    }

    /// <summary>
    /// Halts the reels where they are, without OnAnimationComplete.
    /// </summary>
    public void Stop()
    {
        spinning = false;
    }

    /// <summary>
    /// Stops the reels and shows the starting line: reel i on symbol i.
    /// </summary>
    public void ResetAnimation()
    {
        spinning = false;

        for(int i = 0; i < reels.Count; i++)
            reels[i].spriteName = symbols[i % symbols.Count];
    }

    #endregion

    #region Unity Methods

    private void Update()
    {
        if(!spinning)
            return;

        // Reels still turning advance one symbol this frame.
        for(int i = stoppedReels; i < reels.Count; i++)
        {
            positions[i] = (positions[i] + 1) % symbols.Count;
            reels[i].spriteName = symbols[positions[i]];
        }

        float elapsed = Time.time - spinStart;

        while(stoppedReels < reels.Count && elapsed >= spinTime + stoppedReels * reelStagger)
        {
            reels[stoppedReels].spriteName = symbols[results[stoppedReels]];
            stoppedReels++;
        }

        if(stoppedReels == reels.Count)
        {
            spinning = false;

            if(OnAnimationComplete != null)
                OnAnimationComplete(slot >= 0);
        }
    }

    #endregion
}
