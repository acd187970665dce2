/*
 * Builds the JSON shape of a record by copying its local id and encrypting every other field with
 * Config.EncryptionPassword. Device.Crypto must resolve when the constructor runs, since each
 * field but one passes through it.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace AreaBook
{
  /// <summary>
  /// This object is used to aid Newtonsoft.Json in parsing the record object into JSON
  /// </summary>
  public class RecordDTO
  {
    public RecordDTO(Record record)
    {
      // LocalId is the only field copied unencrypted, so it is the one readable value in the
      // serialized JSON.
      LocalId = record.Id;
      ViewerIds = Device.Crypto.EncryptAll(record.ViewerIds, Config.EncryptionPassword);
      MemberIds = Device.Crypto.EncryptAll(record.MemberIds, Config.EncryptionPassword);
      ExcludeIds = Device.Crypto.EncryptAll(record.ExcludeIds, Config.EncryptionPassword);
      UnitNumber = Device.Crypto.Encrypt(record.UnitNumber, Config.EncryptionPassword);
      RecorderCalling = Device.Crypto.Encrypt(record.RecorderCalling, Config.EncryptionPassword);
      Value = Device.Crypto.Encrypt(record.Value, Config.EncryptionPassword);
    }

    public string LocalId { get; set; }
    public List<string> ViewerIds { get; set; }
    public List<string> MemberIds { get; set; }
    public List<string> ExcludeIds { get; set; }
    public string UnitNumber { get; set; }
    public string RecorderCalling { get; set; }
    public string Value { get; set; }
  }
}
