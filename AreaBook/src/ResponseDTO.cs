/*
 * Data holder with a creation time, an object id and a failure message.
 */
using System;

namespace AreaBook
{
    public class ResponseDTO
    {
        public ResponseDTO() { 
        }

        public DateTime CreatedAt { get; set; }

        public string ObjectId { get; set; }

        public string FailMessage { get; set; }
    }
}
