/*
 * Serializable models for questions and their answers: TopicModel wraps one question,
 * ShowTopicModel one answered attempt, and MetaTaskBack a batch of both together with award icons.
 * LabelColor is a separate holder for four RGBA floats.
 */
using UnityEngine;
using System;
namespace DataModel
{
    public class LabelColor
    {
        public float r;
        public float g;
        public float b;
        public float a;
    }
    [Serializable]
	public class TopicModel
    {
        public string id =string.Empty;
        public string typecode = string.Empty;
        public string content = string.Empty;
        /// <summary>
        /// Has no default, so unlike the fields above it stays null unless assigned.
        /// </summary>
        public string ipad;
        public QuestionModel questModel; 
    }
    [Serializable]
    public class ShowTopicModel
    {
        public string id = string.Empty;
        public string qid = string.Empty;
        /// <summary>
        /// Starts at -1 rather than the int default of 0.
        /// </summary>
        public int creakMarkID = -1;
        public string consume = string.Empty;
        public string right = string.Empty;
        public string answer = string.Empty;
        public string score = string.Empty;
        public string reason = string.Empty;
        /// <summary>
        /// Stored as a double, while consume, score and the other answer fields are strings.
        /// </summary>
        public double time_pre;
        public TopicModel questionModel;
        public QuestionModel questModel;
        public string answerData = string.Empty;
    }

    [Serializable]
    public class MetaTaskBack
    {
        public string metaid = string.Empty;
        public string finsh_level = string.Empty;
        public string consume = string.Empty;
        public string ctime = string.Empty;
        /// <summary>
        /// These arrays have no initializer and stay null until assigned, so readers must check
        /// them before iterating.
        /// </summary>
        public string[] awardIcon;
        public TopicModel[] questionModel;
        public ShowTopicModel[] showQuestionModel;
    }
}
