namespace Drarevio.Game.LionRush.Message
{   
    using Drarevio.Debug;
    using Drarevio.Library.Event;
    using Drarevio.Library.Pattern;
    using System;

    using SceneMessageType = System.Int32;
    using SceneMessageParameterName = System.String;

    public static class GameMessageHelper
    {
        /// <summary>
        /// Convert Enum type key to string
        /// </summary>
        /// <typeparam name="EnumType"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        private static string GetName<EnumType>(EnumType key) where EnumType : struct, IComparable
        {
            string keyName = string.Empty;
            try
            {
                keyName = Enum.GetName(typeof(EnumType), key);
            }
            catch (ArgumentNullException ex)
            {
                DrarevioDebug.LogError(ex.Message);
            }
            catch (ArgumentException ex)
            {
                DrarevioDebug.LogError(ex.Message);
            }
            return keyName;
        }

        /// <summary>
        /// Get message key name
        /// </summary>
        /// <param name="messageKey"></param>
        /// <returns></returns>
        public static string GetMessageKey(this GameMessageKey messageKey)
        {
            return GetName<GameMessageKey>(messageKey);
        }

        /// <summary>
        /// Get message content key name
        /// </summary>
        /// <param name="contentKey"></param>
        /// <returns></returns>
        public static string GetMessageContentKey(GameMessageParameterKey contentKey)
        {
            return GetName<GameMessageParameterKey>(contentKey);
        }

        /// <summary>
        /// Get FSM transition event key name
        /// </summary>
        /// <param name="transitionKey"></param>
        /// <returns></returns>
        public static string GetTransitionKey(GameTransitionEvent transitionKey)
        {
            return GetName<GameTransitionEvent>(transitionKey);
        }

        /// <summary>
        /// <para>Pop up and prepare the message to send</para>
        /// </summary>
        /// <param name="key">The message type key</param>
        /// <param name="messageContent">The message content</param>
        /// <param name="receiver">MUST be one of the here-object's listener</param>
        /// <returns></returns>
        public static GameMessage GetMessage(GameMessageKey key, string messageContent, IGameMessageListener receiver = null)
        {
            GameMessage message;
            // If the pool gives no message, the out value comes back as whatever PopMessage set,
            // and no content or receiver is applied.
            if (SingletonGeneric<GameMessagePool>.Instance.PopMessage(key.Name(), out message))
            {
                message.Message = messageContent;

                // A null receiver leaves whatever receiver the pooled message already had.
                if (receiver != null)
                {
                    message.Receiver = receiver;
                }
            }
            return message;
        }

        /// <summary>
        /// Create a State Machine Transition Event
        /// </summary>
        /// <param name="transitionEvent"></param>
        public static GameMessage GetFSMTransitionMessage(GameTransitionEvent transitionEvent)
        {
            GameMessage message;
            // Transition messages always go to GameRoot.ListenerInstance, and the message text is
            // the event name.
            if (SingletonGeneric<GameMessagePool>.Instance.PopMessage(GameMessageKey.FSMTransitionEvent.Name(), out message))
            {
                message.Message = transitionEvent.Name();
                message.Receiver = GameRoot.ListenerInstance;
            }
            return message;
        }

        public static void SendFSMTransitionEvent(GameTransitionEvent transitionEvent)
        {
            GameMessage message = GetFSMTransitionMessage(transitionEvent);
            // The message comes from the pool, so callers must not keep it after sending.
            GameMessenger.SendMessage(message);
        }
    }
}
