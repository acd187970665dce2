/*
 * Defines plain data-transfer classes for a user record: an individual id, a home unit number, a
 * list of units, and a list of member assignments. UnitDTO has the same fields as LocalUnitDTO
 * plus a nested localUnits list, and MemberAssignmentDTO pairs a position type id with a unit
 * number and organization type id. Every property is settable and each constructor is empty, so
 * the list properties stay null until assigned and must be checked before iterating.
 */
using System;
using System.Collections.Generic;

namespace AreaBook
{
    public class LocalUnitDTO
    {
        public LocalUnitDTO()
        {
        }

        public string UnitName { get; set; }
        public int UnitNo { get; set; }
        public int OrgTypeId { get; set; }
        public Boolean HasUnitAdminRights { get; set; }
        public Boolean HasUnitPhotoAdminRights { get; set; }
        public Boolean HasCallingInUnit { get; set; }
    }

    public class UnitDTO
    {
        public UnitDTO()
        {
        }

        public string UnitName { get; set; }
        public int UnitNo { get; set; }
        public int OrgTypeId { get; set; }
        public Boolean HasUnitAdminRights { get; set; }
        public Boolean HasUnitPhotoAdminRights { get; set; }
        public Boolean HasCallingInUnit { get; set; }
        public List<LocalUnitDTO> localUnits { get; set; }
    }

    public class MemberAssignmentDTO
    {
        public MemberAssignmentDTO()
        {
        }

        public int PositionTypeId { get; set; }
        public int UnitNo { get; set; }
        public int OrganizationTypeId { get; set; }
    }

    public class UserDetailDTO
    {
        public UserDetailDTO()
        {
        }

        public string IndividualId { get; set; }
        public int HomeUnitNbr { get; set; }
        public List<UnitDTO> units { get; set; }
        public List<MemberAssignmentDTO> memberAssignments { get; set; }
    }
}
