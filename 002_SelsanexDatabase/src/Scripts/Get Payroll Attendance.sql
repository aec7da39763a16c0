SELECT * FROM (
SELECT I.*, O.O FROM (
select * from 
	( 
	select d_date,userid,punchminute, case when punch%2 = 0 then 'O' else 'I' end punch_mode from 
		( 
		select d_date, userid, punchMinute, count(*) 
		over (partition by d_date, userid order by d_date, userid) totalPunch, row_number() 
		over (partition by d_date, userid order by punchMinute) punch from 
			( 
				select d_date, userid, punchMinute, count(*) punches from
				( 
					select cast((case when datepart(hour,datadatetime) < 4 then datadatetime-1 else datadatetime end) as date) d_date, userid, 
					dateadd(mi,datediff(mi,0,datadatetime),0) punchMinute, datadatetime, Loaded from AttendanceDeviceLog l, AttendanceDevice a
					where l.DeviceId = a.Id 
					
				) d 
				group by d_date, userid, punchMinute,loaded 
			)d1 
		)d2 
	) D3 
PIVOT ( min(punchMinute) for punch_mode in ([I])) D4)I,
(
select * from 
	( 
	select d_date,userid,punchminute, case when punch%2 = 0 then 'O' else 'I' end punch_mode from 
		( 
		select d_date, userid, punchMinute, count(*) 
		over (partition by d_date, userid order by d_date, userid) totalPunch, row_number() 
		over (partition by d_date, userid order by punchMinute) punch from 
			( 
				select d_date, userid, punchMinute, count(*) punches from
				( 
					select cast((case when datepart(hour,datadatetime) < 4 then datadatetime-1 else datadatetime end) as date) d_date, userid, 
					dateadd(mi,datediff(mi,0,datadatetime),0) punchMinute, datadatetime, Loaded from AttendanceDeviceLog l, AttendanceDevice a
					where l.DeviceId = a.Id 
					
				) d 
				group by d_date, userid, punchMinute,loaded 
			)d1 
		)d2 
	) D3 
PIVOT ( MAX(punchMinute) for punch_mode in ([O])) D4  
)O
WHERE O.d_date = I.d_date
AND O.UserId = I.UserId
) TL
