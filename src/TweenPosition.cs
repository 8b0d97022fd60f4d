using UnityEngine;
using System;

/// <summary>
/// Unity stores enums by integer value, so new modes go at the end to keep saved settings.
/// </summary>
public enum AudioPickSubItemMode
{
    Disabled, //오디오가 전혀 재생되지 않음.
    Random,
    RandomNotSameTwice, //재생시 무작위로 항목을 고르되 지난 번과 같은건 선택하지 않음
    Sequence, //재생 때마다 순서대로 어떠한 항목이 나옴. 마지막 항목까지 나오면 다시 처음으로 가서 재낸
    SequenceWithRandomStart, //처음 재생은 무작위로 뽑고. 그 다음부터는 순서대로 됨.
    AllSimultaneously, //필터링 되지 않은 모든 항목들을 동시에 출력함.
    TwoSimultaneously,
    StartLoopSequenceWithFirst,  //첫번째 항목의 오디오 클립을 끊임없이 반복재생시킴.
    RandomNotSameTwiceOddsEvens,
};
public enum AudioSubItemType
{
    Clip,
    Item,
}
