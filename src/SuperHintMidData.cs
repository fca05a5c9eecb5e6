/*
 * Plain holder for one super hint's working set: its area, the words and blocks being hinted, the
 * other blocks and the answers.
 */
using BetaLog;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SuperHintMidData
    {
    public GameArea area;
    public List<WordContent> wordContentHinted = new List<WordContent>();
    public List<Block> blocksHinted = new List<Block>();
    public List<Block> otherBlocks = new List<Block>();
    public List<string> answerList = new List<string>();
    
    public SuperHintMidData(GameArea area, List<WordContent> wordContentHinted, List<Block> blocksHinted, List<Block> otherBlocks, List<string> answerList)
    {
        // The constructor stores the caller's own lists, replacing the empty ones from the field
        // initializers.
        this.area = area;
        this.wordContentHinted = wordContentHinted;
        this.blocksHinted = blocksHinted;
        this.otherBlocks = otherBlocks;
        this.answerList = answerList;
    }
}
