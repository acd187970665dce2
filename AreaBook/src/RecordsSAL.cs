/*
 * Reads and writes records through the Parse REST service. Id lists, unit numbers and values are
 * encrypted with Config.EncryptionPassword before they leave, and query results are decrypted in
 * place before they are returned. Queries build a where filter for SharedSAL.Get. Writes go
 * through SharedSAL.Post, Put and Delete, and bulk creation wraps each record in a BulkDTO for one
 * batch call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

using Newtonsoft.Json;
using Xamarin.Forms;

namespace AreaBook
{
  public static class RecordsSAL
  {
    public static async Task<List<Record>> GetAll(List<string> memberIds, List<string> viewerIds, List<string> excludeIds, string unitNumber)
    {
      // The filter compares stored ciphertext, so matching works only if encrypting an id always
      // yields the same string it produced when the record was saved.
      excludeIds = Device.Crypto.EncryptAll(excludeIds, Config.EncryptionPassword);
      memberIds = Device.Crypto.EncryptAll(memberIds, Config.EncryptionPassword);
      viewerIds = Device.Crypto.EncryptAll(viewerIds, Config.EncryptionPassword);
      // FromList turns each encrypted list into the text placed between the brackets of its $in or
      // $nin array.
      var memberIdsStr = Strings.FromList(memberIds);
      var viewerIdsStr = Strings.FromList(viewerIds);
      var excludeIdsStr = Strings.FromList(excludeIds);
      // Records must be of the unit, match any member id and any viewer id, and must not list any
      // of the given exclude ids; newest records come first.
      var where = "{\"memberIds\":{\"$in\":[" + memberIdsStr + "]},\"viewerIds\":{\"$in\":[" + viewerIdsStr + "]},\"excludeIds\":{\"$nin\":[" + excludeIdsStr + "]},\"unitNumber\":\"" + Device.Crypto.Encrypt(unitNumber, Config.EncryptionPassword) + "\"}&order=-createdAt";
      var data = new Dictionary<string, string>
      {
        { "where", where }
      };
      // "results" is the key of the record array in a Parse query response.
      var response = await SharedSAL.Get<List<Record>>(SharedSAL.EndpointRecords, data, "results");
      // Records are decrypted in place, so callers receive plaintext fields.
      DecryptRecords(response);
      return response;
    }
		
    /// <summary>
    /// Unlike GetAll, ignores member and exclude ids: any record of the unit visible to one of the
    /// given viewer ids matches, newest first.
    /// </summary>
    public static async Task<List<Record>> GetHistory(List<string> viewerIds, string unitNumber)
    {
      unitNumber = Device.Crypto.Encrypt(unitNumber, Config.EncryptionPassword);
      viewerIds = Device.Crypto.EncryptAll(viewerIds, Config.EncryptionPassword);
      var viewerIdsStr = Strings.FromList(viewerIds);
      // Doubled braces are literal braces in string.Format; {0} takes the joined viewer ids and
      // {1} the encrypted unit number.
      var where = string.Format("{{\"viewerIds\":{{\"$in\":[{0}]}},\"unitNumber\":\"{1}\"}}&order=-createdAt", viewerIdsStr, unitNumber);
      var data = new Dictionary<string, string>
      {
        { "where", where }
      };
      var response = await SharedSAL.Get<List<Record>>(SharedSAL.EndpointRecords, data, "results");
      DecryptRecords(response);
      return response;
    }

    /// <summary>
    /// Sends all records in one batch request, for example three records become a requests array of
    /// three POST entries, each carrying one RecordDTO, and returns the service's answer as
    /// SharedSAL gives it.
    /// </summary>
    public static async Task<string> CreateAndSaveAll(List<Record> records)
    {
      var bulks = new List<BulkDTO<RecordDTO>>();
      foreach (var record in records)
      {
        var dto = new RecordDTO(record);
        var bulk = new BulkDTO<RecordDTO>(dto);
        bulk.Path = "/1/classes/Record";
        bulk.Method = "POST";
        bulks.Add(bulk);
      }
      var data = new Dictionary<string, List<BulkDTO<RecordDTO>>>
      {
        { "requests", bulks }
      };
      return await SharedSAL.Post<string>(SharedSAL.EndpointBatch, data);
    }

    /// <summary>
    /// Deletes by the server's ObjectId rather than the local Id, so the record must carry an
    /// ObjectId from an earlier fetch or save.
    /// </summary>
    public static async Task<string> Delete(Record record)
    {
      return await SharedSAL.Delete(SharedSAL.EndpointRecords, record.ObjectId);
    }

    /// <summary>
    /// Updates only viewer ids and value; here viewer ids go as one joined string, not as the list
    /// RecordDTO sends.
    /// </summary>
    public static async Task<String> Put(Record record)
    {
      var viewerIds = Device.Crypto.EncryptAll(record.ViewerIds, Config.EncryptionPassword);
      var viewerIdsStr = Strings.FromList(viewerIds);
      var data = new Dictionary<string, string>
      {
        { "objectId", record.ObjectId },
        { "viewerIds", viewerIdsStr },
        { "value", Device.Crypto.Encrypt(record.Value, Config.EncryptionPassword) }
      };
      return await SharedSAL.Put(SharedSAL.EndpointRecords, data);
    }

    /// <summary>
    /// Asks the service to create a record. Its viewers are the callings of its permission level;
    /// the request's viewer ids say who asks.
    /// </summary>
    public static async Task<string> SendCreate(RecordRequestDTO request, string unitNumber)
    {
      // Null callings are dropped before their ids are taken, so a missing calling does not end up
      // in the viewer list.
      var viewerIds = CallingsBL.GetAll(request.Level).Where(c => c != null).Select(c => c.Id).ToList();
      var data = new Dictionary<string, object>
      {
        { "memberIds", Device.Crypto.EncryptAll(request.MemberIds, Config.EncryptionPassword) },
        { "viewerIds", Device.Crypto.EncryptAll(viewerIds, Config.EncryptionPassword) },
        { "excludeIds", Device.Crypto.EncryptAll(request.ExcludeIds, Config.EncryptionPassword) },
        { "requesterIds", Device.Crypto.EncryptAll(request.ViewerIds, Config.EncryptionPassword) },
        { "value", Device.Crypto.Encrypt(request.Message, Config.EncryptionPassword) },
        { "level", request.Level },
        { "unitNumber", Device.Crypto.Encrypt(unitNumber, Config.EncryptionPassword) }
      };
      return await SharedSAL.Post<string>(SharedSAL.EndpointCreateRecord, data);
    }

    /// <summary>
    /// Asks the service to delete a record of the unit; the answer is {"response": {...}}, with a
    /// failMessage when the service refuses.
    /// </summary>
    public static async Task<string> SendDelete(RecordRequestDTO request, string unitNumber, string recordId)
    {
      // The record id goes as given, while requester ids and the unit number are encrypted as in
      // the queries.
      var data = new Dictionary<string, object>
      {
        { "recordId", recordId },
        { "requesterIds", Device.Crypto.EncryptAll(request.ViewerIds, Config.EncryptionPassword) },
        { "unitNumber", Device.Crypto.Encrypt(unitNumber, Config.EncryptionPassword) }
      };
      return await SharedSAL.Post<string>(SharedSAL.EndpointDeleteRecord, data);
    }

    /// <summary>
    /// Undoes RecordDTO's encryption field by field, overwriting each record; ids and ObjectId stay
    /// as received, and an empty list changes nothing.
    /// </summary>
    public static void DecryptRecords(List<Record> response)
    {
      foreach (var record in response)
      {
        record.Value = Device.Crypto.Decrypt(record.Value, Config.EncryptionPassword);
        record.RecorderCalling = Device.Crypto.Decrypt(record.RecorderCalling, Config.EncryptionPassword);
        record.UnitNumber = Device.Crypto.Decrypt(record.UnitNumber, Config.EncryptionPassword);
        record.ExcludeIds = Device.Crypto.DecryptAll(record.ExcludeIds, Config.EncryptionPassword);
        record.MemberIds = Device.Crypto.DecryptAll(record.MemberIds, Config.EncryptionPassword);
        record.ViewerIds = Device.Crypto.DecryptAll(record.ViewerIds, Config.EncryptionPassword);
      }
    }
  }
}
