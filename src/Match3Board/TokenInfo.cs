/*
 * TokenInfo is a serializable description of a board token. Configure sets its type, its sprite
 * name and whether it can fall (PodeCair): Token and Bomb can fall, while Box and Rock cannot.
 */
using System;
using UnityEngine;

namespace Match3Board
{
    [Serializable]
    public class TokenInfo
    {
        public TipoToken TipoToken;
        public string TokenSprite;
        public bool PodeCair = true;

        public void Configure(TipoToken _tipo)
        {
            TipoToken = _tipo;

            switch (_tipo)
            {
                case TipoToken.Token:
                    PodeCair = true;
                    // A plain token gets an empty sprite name, unlike the three special types.
                    TokenSprite = string.Empty;
                    break;

                case TipoToken.Bomb:
                    PodeCair = true;
                    TokenSprite = "bomb";
                    break;

                case TipoToken.Box:
                    PodeCair = false;
                    TokenSprite = "box1";
                    break;

                case TipoToken.Rock:
                    PodeCair = false;
                    TokenSprite = "rock1";
                    break;

                // Any other TipoToken throws here, but TipoToken has already been overwritten
                // above.
                default:
                    throw new ArgumentOutOfRangeException("_tipo");
            }
        }
    }
}
