#!/usr/bin/env python3
"""Writes the property descriptions that PropertyDescriptions.InitOptLevels loads (embedded as
TwinCAT.BACnet.PropertyDescriptions.*.xml), one file per BACnet revision of vendor 415.

The data is the older version's own tables (src/BACnetDefinitions: PropertyDescriptions.cs with the
property table, option levels, writable flags and option texts; ObjectDescriptions.cs with the
properties per object type; PropEntryDesc.cs with the data type and process data rules per object
type), numbered with the enums of src/TwinCAT (properties that enum does not name are left out). Revision 9 adds the Structured View object and the
Event_Message_Texts property of the objects that report events. Run in this folder."""
import re, os
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
SRC = os.path.normpath(os.path.join(HERE, '..', '..', '..'))
OLD = os.path.join(SRC, 'BACnetDefinitions')
NEW = os.path.join(SRC, 'TwinCAT', 'BACnet', 'BACnetDefinitions')

def read(path):
    return open(path, encoding='utf-8-sig').read()

def enum(text, name):
    body = re.search(r'enum\s+' + name + r'\b[^{]*\{(.*?)\}', text, re.S).group(1)
    body = re.sub(r'//.*', '', body)
    body = re.sub(r'/\*.*?\*/', '', body, flags=re.S)
    body = re.sub(r'\[[^\]]*\]', '', body)
    values, nxt = {}, 0
    for item in body.split(','):
        item = item.strip()
        if not item:
            continue
        m = re.match(r'(\w+)\s*(?:=\s*(.+))?$', item)
        if m.group(2) is not None:
            v = m.group(2).strip()
            nxt = values[v] if v in values else int(v.rstrip('uU'), 0)
        values[m.group(1)] = nxt
        nxt += 1
    return values

def find_enum(name):
    for root, _, files in os.walk(os.path.join(SRC, 'TwinCAT')):
        for f in files:
            if f.endswith('.cs'):
                t = read(os.path.join(root, f))
                if re.search(r'enum\s+' + name + r'\b', t):
                    return enum(t, name)
    raise SystemExit('enum %s not found' % name)

PID = find_enum('BACnetPropertyIdentifier')
OBJ = find_enum('BACnetObjectType')
DT = find_enum('BACnetDataTypes')
ALIAS = {'LimitMonitoringInverval': 'LimitMonitoringInterval'}   # older spelling
NAME = {v: k for k, v in reversed(list(PID.items()))}            # first name of each number

old = read(os.path.join(OLD, 'PropertyDescriptions.cs'))
table = {}
for name, attr, dt, pid in re.findall(
        r'AddPropertyDesc\("([^"]*)",\s*(?:"([^"]*)",\s*)?BACnetDataTypes\.(\w+),\s*BACnetPropertyIdentifier\.(\w+)\)', old):
    table[ALIAS.get(pid, pid)] = (attr, dt)
levels, texts = {}, {}
for ot, pid, lvl, wr in re.findall(
        r'AddPropOptLevel\(BACnetObjectType\.(\w+),\s*BACnetPropertyIdentifier\.(\w+),\s*"([^"]*)"(?:,\s*(true|false))?\)', old):
    levels.setdefault(ot, {})[ALIAS.get(pid, pid)] = (lvl, wr == 'true')
for ot, lvl, text in re.findall(r'AddOptText\(BACnetObjectType\.(\w+),\s*"([^"]*)",\s*"([^"]*)"\)', old):
    texts.setdefault(ot, []).append((lvl, text))

od = read(os.path.join(OLD, 'ObjectDescriptions.cs'))
arrays = {n: re.findall(r'BACnetPropertyIdentifier\.(\w+)', b) for n, b in
          re.findall(r'BACnetPropertyIdentifier\[\]\s*(\w+)\s*=\s*\{(.*?)\};', od, re.S)}
online = dict(re.findall(r'objectDescsOnline\.Add\(BACnetObjectType\.(\w+),\s*new List<BACnetPropertyIdentifier>\((\w+)\)\)', od))

PV_LIKE = ('PresentValue', 'RelinquishDefault', 'FeedbackValue', 'AlarmValue')

def data_type(ot, pid, dt):  # older PropEntryDesc.DataType(objType)
    if ot in ('AnalogInput', 'AnalogOutput', 'AnalogValue') and pid in PV_LIKE: return 'DataTypeReal'
    if ot in ('BinaryInput', 'BinaryOutput', 'BinaryValue') and pid in PV_LIKE: return 'DataTypeBACnetBinaryPV'
    if ot in ('MultiStateInput', 'MultiStateOutput', 'MultiStateValue', 'Command') and pid in PV_LIKE:
        return 'DataTypeUnsignedInteger'
    if ot == 'Calendar' and pid == 'PresentValue': return 'DataTypeBool'
    if ot == 'Group' and dt == 'DataTypePresentValue': return 'DataTypeReadAccessResultList'
    if ot == 'Schedule' and pid == 'PresentValue' and dt == 'DataTypePresentValue': return 'DataTypeBACnetValueList'
    if ot == 'Accumulator' and pid in ('HighLimit', 'LowLimit', 'PresentValue', 'MaxPresValue'):
        return 'DataTypeUnsignedInteger'
    if ot == 'Loop' and pid == 'PresentValue': return 'DataTypeReal'
    if ot == 'Loop' and pid == 'Action': return 'DataTypeBACnetAction'
    return dt

def pd_in(ot, pid, attr):  # older PropEntryDesc.isProcessInData for a local object
    if (ot, pid) in (('Loop', 'Action'), ('AnalogOutput', 'RawIoAnalogSignedValue'),
                     ('AnalogOutput', 'RawIoAnalogUnsignedValue'), ('BinaryOutput', 'RawIoBinaryBoolValue')):
        return True
    if ot in ('Schedule', 'Group') and pid == 'PresentValue': return False
    return 'pi' in attr

def pd_out(ot, pid, attr):  # older PropEntryDesc.isProcessOutData for a local object
    if ot != 'Schedule' and pid == 'PresentValueBool': return False
    if ot in ('Group', 'Schedule') and pid == 'PresentValue': return False
    if ot == 'Calendar': return False
    if (ot, pid) in (('AnalogInput', 'RawIoAnalogSignedValue'), ('AnalogInput', 'RawIoAnalogUnsignedValue'),
                     ('BinaryInput', 'RawIoBinaryBoolValue')):
        return True
    return 'po' in attr

skipped = set()

def objects(rev):
    types = [t for t in OBJ if t in levels or t in online]
    if rev < 9:
        types.remove('StructuredView')
    for ot in types:
        props = [ALIAS.get(p, p) for p in arrays.get(online.get(ot), [])]
        props += [p for p in levels.get(ot, {}) if p not in props]
        rows = []
        for pid in props:
            if pid not in PID:      # a property of the older version only
                skipped.add(pid)
                continue
            attr, dt = table.get(pid, ('', 'DataTypeNull'))
            lvl, wr = levels.get(ot, {}).get(pid, ('', False))
            rows.append((pid, data_type(ot, pid, dt), lvl, wr, pd_in(ot, pid, attr), pd_out(ot, pid, attr)))
        if rev >= 9 and 'NotificationClass' in props and ot != 'NotificationClass':
            rows.append(('EventMessageTexts', 'DataTypeCharacterStringExtList', 'O', True, False, False))
        yield ot, rows

def write(rev):
    out = ['<?xml version="1.0" encoding="utf-8"?>',
           '<!-- Written by make.py from the tables of the older version; see there. -->',
           '<BACnetRevisionVendorDescription Revision="%d" Version="1" VendorId="415" VendorName="">' % rev,
           '  <BACnetObjectDescriptions>']
    for ot, rows in objects(rev):
        out.append('    <BACnetObjectDescription>')
        out.append('      <ID>%d</ID>' % OBJ[ot])
        out.append('      <Name>%s</Name>' % ot)
        if texts.get(ot):
            out.append('      <BACnetOptLvls>')
            for lvl, text in texts[ot]:
                out.append('        <BACnetOptLvl><Lvl>%s</Lvl><Text>%s</Text></BACnetOptLvl>' % (lvl, escape(text)))
            out.append('      </BACnetOptLvls>')
        out.append('      <BACnetProperties>')
        for pid, dt, lvl, wr, pi, po in rows:
            s = '<ID>%d</ID><Name>%s</Name><DataType>%d</DataType>' % (PID[pid], NAME[PID[pid]], DT[dt])
            if lvl: s += '<OptLvl>%s</OptLvl>' % lvl
            if wr: s += '<IsWriteable>true</IsWriteable>'
            if pi: s += '<IsPdIn>true</IsPdIn>'
            if po: s += '<IsPdOut>true</IsPdOut>'
            out.append('        <BACnetProperty>%s</BACnetProperty>' % s)
        out.append('      </BACnetProperties>')
        out.append('    </BACnetObjectDescription>')
    out += ['  </BACnetObjectDescriptions>', '</BACnetRevisionVendorDescription>', '']
    open(os.path.join(HERE, 'Revision%d.xml' % rev), 'w', encoding='utf-8', newline='\n').write('\n'.join(out))

write(6)
write(9)
if skipped:
    print('left out (not in BACnetPropertyIdentifier):', ' '.join(sorted(skipped)))
